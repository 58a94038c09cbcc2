/*
 * Lists device types and screen formats, each with a description naming the model and, for
 * several, a resolution. T3 is the first member, so value 0, and it is also the enum's
 * DefaultValue.
 */
using System.ComponentModel;

namespace AltaNex.NET.DataStructure
{
    #region Enum - DeviceType


    [DefaultValue(DeviceType.T3)]
    public enum DeviceType
    {
        [EnumDescription("T3"), UserChoosable]
        T3,
        [EnumDescription("T3 micro portrait"), UserChoosable]
        T3MicroPortrait,
        [EnumDescription("T3 micro landscape"), UserChoosable]
        T3MicroLandscape,
        [EnumDescription("T3 ToGo"), UserChoosable]
        T3ToGo,
        [EnumDescription("T3 ToGo Portrait"), UserChoosable]
        T3ToGoPortrait,
        [EnumDescription("T3 ToGo FULL HD 1920x1080"), UserChoosable]
        T3ToGoWide,
        [EnumDescription("T3 ToGo WXGA Wide 1366x786"), UserChoosable]
        T3ToGoFullHd,
        /// <summary>
        /// From PCDocument onward no member carries UserChoosable, unlike the seven T3 variants
        /// above.
        /// </summary>
        [EnumDescription("PC document")]
        PCDocument,
        [EnumDescription("T4 FULL HD 1920x1080")]
        T4_FullHD,
        [EnumDescription("T4 WXGA Wide 1366x786")]
        T4_WXGA_WIDE,
        [EnumDescription("T4 WXGA Wide 2736x1824")]
        T4_EYE_PRO4,
        [EnumDescription("ToGo WUXGA 1920x1200")]
        ToGoWUXGA


    }

    #endregion
}
