/*
 * Describes one CAN relay command as a relay selection, a byte ID and a relay function. It can be
 * parsed from a string through DomoticaCANSendRelayConverter, rendered with enum XML names or with
 * Dutch descriptions, and copied. The nested enums carry XmlEnum names for XML serialization, plus
 * UserChoosable and EnumDescription attributes read through the GetXmlEnumValue and GetDescription
 * extension methods.
 */
using System;
using System.Windows;
using System.Xml.Serialization;
using AltaNex.NET.CustomExtensions;

namespace AltaNex.NET.DataStructure
{
    [Serializable]
    public class  DomoticaCANSendRelay : ICloneable
    {
        public DomoticaCANSendRelay()
        {
            
        }

        /// <summary>
        /// The converter parses the string and its three properties are copied. A null or empty
        /// string, or a converter result that is not a DomoticaCANSendRelay, leaves the defaults
        /// from this(): Relay1, ID 0 and NoRelay.
        /// </summary>
        public DomoticaCANSendRelay(string ParseFrom) : this()
        {
            if (!string.IsNullOrEmpty(ParseFrom))
            {
                // The 'as' cast yields null instead of throwing when the converter returns some
                // other type.
                DomoticaCANSendRelay relay = new PropertyEditors.DomoticaCANSendRelayConverter().ConvertFromInvariantString(ParseFrom) as DomoticaCANSendRelay; 
                if (relay != null)
                {
                    
                    Relay = relay.Relay;
                    ID = relay.ID;
                    RelayFunction = relay.RelayFunction;
                }
            }            
        }

        /// <summary>
        /// The combined members target two or all four relays with one command.
        /// </summary>
        public enum CANRelay
        {
            [XmlEnum(Name = "CAN_RELAY_1")]
            [UserChoosable]
            [EnumDescription("Relais 1")]
            Relay1,
            [XmlEnum(Name = "CAN_RELAY_2")]
            [UserChoosable]
            [EnumDescription("Relais 2")]
            Relay2,
            [XmlEnum(Name = "CAN_RELAY_3")]
            [UserChoosable]
            [EnumDescription("Relais 3")]
            Relay3,
            [XmlEnum(Name = "CAN_RELAY_4")]
            [UserChoosable]
            [EnumDescription("Relais 4")]
            Relay4,
            [XmlEnum(Name = "CAN_RELAY_1_2")]
            [UserChoosable]
            [EnumDescription("Relais 1 + 2")]
            Relay1_2,
            [XmlEnum(Name = "CAN_RELAY_3_4")]
            [UserChoosable]
            [EnumDescription("Relais 3 + 4")]
            Relay3_4,
            [XmlEnum(Name = "CAN_RELAY_1_2_3_4")]
            [UserChoosable]
            [EnumDescription("Relias 1 + 2 + 3 + 4")]
            Relay1_2_3_4
        }

        /// <summary>
        /// NoRelay is the zero value, so it is the default function of a new instance.
        /// </summary>
        public enum CANRelayFunction
        {
            [XmlEnum(Name = "CAN_RELAY_GEEN")]
            [UserChoosable]
            [EnumDescription("Geen")]
            NoRelay,
            [XmlEnum(Name = "CAN_RELAY_AAN")]
            [UserChoosable]
            [EnumDescription("Aan")]
            On,
            [XmlEnum(Name = "CAN_RELAY_UIT")]
            [UserChoosable]
            [EnumDescription("Uit")]
            Off,
            [XmlEnum(Name = "CAN_RELAY_TOGGLE")]
            [UserChoosable]
            [EnumDescription("Toggle")]
            Toggle,
            [XmlEnum(Name = "CAN_RELAY_PULS")]
            [UserChoosable]
            [EnumDescription("Puls")]
            Pulse,
            [XmlEnum(Name = "CAN_RELAY_HOLD")]
            [UserChoosable]
            [EnumDescription("Hold")]
            Hold,
            [XmlEnum(Name = "CAN_OPKLAP_1")]
            [UserChoosable]
            [EnumDescription("Opklap 1")]
            FlipUp1,
            [XmlEnum(Name = "CAN_OPKLAP_2")]
            [UserChoosable]
            [EnumDescription("Opklap 2")]
            FlipUp2,
            [XmlEnum(Name = "CAN_OPKLAP_3")]
            [UserChoosable]
            [EnumDescription("Opklap 3")]
            FlipUp3,
            [XmlEnum(Name = "CAN_OPKLAP_4")]
            [UserChoosable]
            [EnumDescription("Opklap 4")]
            FlipUp4            
        }

        public CANRelay Relay { get; set; }
        /// <summary>
        /// Stored as a byte, so IDs range from 0 to 255.
        /// </summary>
        public byte ID { get; set; }
        public CANRelayFunction RelayFunction { get; set; }

        /// <summary>
        /// Enum parts come from GetXmlEnumValue and ID is written in decimal. If that returns the
        /// XmlEnum name, Relay2, ID 7 and Toggle give "Relay: CAN_RELAY_2, ID: 7, RelayFunction:
        /// CAN_RELAY_TOGGLE".
        /// </summary>
        public string GetXmlValue()
        {
            return string.Format("Relay: {0}, ID: {1}, RelayFunction: {2}",
                Relay.GetXmlEnumValue(), ID, RelayFunction.GetXmlEnumValue());            
        }

        /// <summary>
        /// Display form with Dutch labels and the EnumDescription text from GetDescription, unlike
        /// the XML-name form of GetXmlValue.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Relais: {0}, ID: {1}, RelaisFunctie: {2}",
                Relay.GetDescription(), ID, RelayFunction.GetDescription());
        }

        /// <summary>
        /// All three properties are value types, so the copy shares no state with this instance and
        /// can be changed independently.
        /// </summary>
        public object Clone()
        {
            DomoticaCANSendRelay relay = new DomoticaCANSendRelay();

            relay.Relay = this.Relay;
            relay.ID = this.ID;
            relay.RelayFunction = this.RelayFunction;

            return relay;
        }
    }
}
