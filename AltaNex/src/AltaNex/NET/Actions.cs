/*
 * Describes, as XML-serializable records, the ordered actions attached to one cell of one page,
 * each action carrying its type and a parameter string.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace AltaNex.NET
{
    [XmlType("ActionItem")]
    public class ActionItem
    {
        /// <summary>
        /// The field is named ActionOrder but reads and writes the XML attribute ExecutionOrder.
        /// </summary>
        [XmlAttribute("ExecutionOrder")]
        public int ActionOrder;
        [XmlAttribute("ExecutionOrderCreate")]
        public int ExecutionOrderCreate;
        [XmlAttribute("Type")]
        public DataStructure.ActionType Type;
        [XmlAttribute("Parameters")]
        public string Parameters;
    }
    
    [XmlType("Actions")]
    public class Actions
    {
        [XmlAttribute("Page")]
        public int Page;
        [XmlAttribute("Cell")]
        public int Cell;
        [XmlElement("Actions")]
        public List<ActionItem> ActionItem { get; set; }

        public Actions()
        {
            ActionItem = new List<ActionItem>();
        }
    }
}
