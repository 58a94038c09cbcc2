using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using AltaNex.NET.DataStructure;
using Action = AltaNex.NET.DataStructure.Action;

namespace AltaNex.NET
{
    /// <summary>
    /// Root of action.xml, the audio and infrared actions of a set as the T3 reads them; the
    /// sibling of SoundFiles (Sound.xml). Keys of the action dictionary are "page_cell".
    /// </summary>
    [XmlRoot("IrActions", Namespace = "")]
    public class IrActions
    {
        [XmlAttribute("T3Revision")]
        public uint T3Revision;

        [XmlElement("Actions")]
        public List<Actions> Actions { get; set; }

        public IrActions()
        {
            Actions = new List<Actions>();
        }

        public IrActions(Dictionary<string, List<ActionItem>> actionDictArg) : this()
        {
            foreach (KeyValuePair<string, List<ActionItem>> pair in actionDictArg)
            {
                string[] parts = pair.Key.Split('_');
                Actions actions = new Actions();
                actions.Page = System.Convert.ToInt32(parts[0]);
                actions.Cell = System.Convert.ToInt32(parts[1]);
                actions.ActionItem.AddRange(pair.Value);
                Actions.Add(actions);
            }
        }

        /// <summary>
        /// One list per cell; a cell that occurs twice gets the items of both entries.
        /// </summary>
        public Dictionary<string, List<ActionItem>> ConvertToActionDict()
        {
            Dictionary<string, List<ActionItem>> dict = new Dictionary<string, List<ActionItem>>();
            foreach (Actions actions in Actions)
            {
                string key = SoundIRActionElement.ActionsToCellName(actions);
                if (!dict.ContainsKey(key))
                    dict[key] = new List<ActionItem>();
                dict[key].AddRange(actions.ActionItem);
            }
            return dict;
        }

        /// <summary>
        /// Builds the editor's SoundIRActionRefs; the actions have no parent cell yet, PageRef
        /// sets it when the page is loaded.
        /// </summary>
        public SoundIRActionRefs ConvertToCreateActionRefs()
        {
            SoundIRActionRefs actionRefs = new SoundIRActionRefs();
            foreach (Actions actions in Actions)
            {
                ActiveList<Action> actionList = new ActiveList<Action>();
                foreach (ActionItem item in actions.ActionItem)
                {
                    Action action = new Action(null);
                    action.Type = item.Type;
                    action.Parameters = item.Parameters;
                    action.ActionOrder = item.ActionOrder;
                    actionList.Add(action);
                }
                actionRefs.AddActionRef(actions, actionList);
            }
            return actionRefs;
        }

        public void SaveToDisk(string fileNameArg)
        {
            if (File.Exists(fileNameArg))
                File.Delete(fileNameArg);
            XML.Serialize<IrActions>(fileNameArg, this);
        }
    }
}
