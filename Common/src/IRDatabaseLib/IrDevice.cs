/*
 * Groups a device's brand, parallel lists of type names and type ids, and its buttons.
 */
namespace IRDatabaseLib {
    using System.Collections.Generic;

	public class IrDevice {
		public int BrandId;
		public string BrandName;

		public int DeviceId;
		public int SelectedDevice;
		public List<string> TypeName;
		public List<int> TypeID;

		public int SelectedButton = 0;
		public List<IrButton> Buttons;
	}
}
