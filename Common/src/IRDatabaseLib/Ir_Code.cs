/*
 * Holds one infrared code record as public fields that pair numeric IDs with names for brand,
 * button, type and code, with no logic or validation.
 */
namespace IRDatabaseLib
{
    public class Ir_Code
   {
        public int BrandID;
        public string BrandName;
        public int ButtonID;
        public string Button;
        public int ProtoID;
        public string IRPFile;
        public int TypeId;
        public string TypeName;
        public int CodeId;
        public int devAddr;
        public int Extra;
        public string IrLearnd;
        public int IrFreq;
        public int IrInf;
        public string Source;
    }
}
