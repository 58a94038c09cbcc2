using System;

namespace AltaNex.NET.DataStructure
{
    /// <summary>
    /// Payload of the PageForm quick-add events: what to add (ValueType, an ActionType, ElementType
    /// or InputAreaType value) to which cell.
    /// </summary>
    public abstract class QuickAddData
    {
        public Type ActionType { get; set; }
        public Cell Cell { get; set; }
        public object ValueType { get; set; }
    }

    public class QuickAddActionData : QuickAddData { }

    public class QuickAddElementData : QuickAddData { }

    public class QuickAddInputAreaData : QuickAddData { }
}
