/*
 * Holds one brand's id and name together with the list of its devices.
 */
using System.Collections.Generic;

namespace IRDatabaseLib {
    public class IrBrand {
        public int BrandId;
        public string BrandName;

        public List<IrDevice> Device;

    }
}
