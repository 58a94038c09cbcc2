/*
 * Holds one IR button code together with the brand, type, protocol and device data it belongs to.
 * Clone copies every field into a new instance, and ToString prints a one-line summary of the ids
 * and names.
 */
namespace IRDatabaseLib {
	using System;

	public class IrButton : ICloneable
	{
		/// <summary>
		/// The copy is shallow: BinCODE is an array, so the clone and the source share the same
		/// array, and a change to its elements shows in both.
		/// </summary>
		public object Clone()
		{
			IrButton irButtonClone = new IrButton();
			//IR button values
			irButtonClone.Protocol = this.Protocol;
			irButtonClone.newCarrier = this.newCarrier;

			//DB Values
			irButtonClone.BrandId = this.BrandId;
			irButtonClone.BrandName = this.BrandName;
			irButtonClone.TypeID = this.TypeID;
			irButtonClone.TypeName = this.TypeName;
			irButtonClone.ProtocolID = this.ProtocolID;
			irButtonClone.IRPFile = this.IRPFile;
			irButtonClone.NiceName = this.NiceName;

			//Original Vars
			irButtonClone.DeviceId = this.DeviceId;
			irButtonClone.CodeId = this.CodeId;
			irButtonClone.ButtonId = this.ButtonId;
			irButtonClone.Button = this.Button;
			irButtonClone.DevAddr = this.DevAddr;
			irButtonClone.ButtonCode = this.ButtonCode;
			irButtonClone.Extra = this.Extra;
			irButtonClone.Irlearnd = this.Irlearnd;
			irButtonClone.IrFreq = this.IrFreq;
			irButtonClone.IrInf = this.IrInf;
			irButtonClone.Source = this.Source;
			irButtonClone.ToggleID = this.ToggleID;
			irButtonClone.BinCODE = this.BinCODE;

			return irButtonClone;	
		}
		/// <summary>
		/// Prints CodeId and the brand, type and button id/name pairs. A null name shows as empty
		/// text, and if formatting throws, a fixed fallback string is returned.
		/// </summary>
		public override string ToString()
		{
			String IRButtonString = "";
			try
			{
				IRButtonString = String.Format("ID[{0}] Brand[{1}]={2} Type[{3}]={4} Knop[{5}]={6}", this.CodeId, this.BrandId, this.BrandName, this.TypeID, this.TypeName, this.ButtonId, this.Button);
			}
			catch
			{
				IRButtonString = "Ongeldig formaat";
			}

			return IRButtonString;
		}

		public string Protocol = "Unknown";
		public int newCarrier = -1;
		
		/// <summary>
		/// The id fields and IrFreq start at -1, so an unset id differs from a real id of 0, while
		/// DevAddr, ButtonCode, Extra and ToggleID default to 0.
		/// </summary>
		public int BrandId = -1;
		public string BrandName;
		public int TypeID = -1;
		public string TypeName;
		public int ProtocolID = -1;
		public string IRPFile;
		public string NiceName;
		public int DeviceId = -1;
		public int CodeId = -1;
		public int ButtonId = -1;
		public string Button;
		public int DevAddr;
		public int ButtonCode;
		public int Extra;
		public string Irlearnd;
		public int IrFreq = -1;
		public string IrInf = "Unknown";
		public string Source;
		public int ToggleID;
		public uint[] BinCODE;

	}
}
