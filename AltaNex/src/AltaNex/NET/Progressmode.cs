/*
 * Lists progress and message kinds; the first members have fixed values, and the rest count up in
 * order.
 */
namespace AltaNex.NET
{
    public enum Progressmode
    {
        None,
        Message = 65,
        Exclamation = 48,
        /// <summary>
        /// Aliases share a value with another member, so a stored number cannot tell Warning,
        /// Asterisk, Hand or Stop from their originals.
        /// </summary>
        Warning = Exclamation,
        Information = 64,
        Asterisk = Information,
        Question = 32,
        Error = 16,
        Hand = Error,
        Stop = Error,
        /// <summary>
        /// Later members count up from 66, just above Message, so CopyZipToFTP is 71 and
        /// ToGoBackupFotoVideo is 98; inserting a member shifts every later value.
        /// </summary>
        CopyZipToUsbStickGreen = 66,
        CopyZipToUsbStickBlue,
        CopyZipToUsbStickBlack,
        CopyZipToMicro,
        CopyZioToT3,
        CopyZipToFTP,
        CopyUsbStickGreenTo,
        CopyUsbStickBlueTo,
        CopyUsbStickBlackTo,
        CopyZipMoveFile,
        GetDeviceFromClient,
        GetDeviceFromManager,
        GetDocumentFromClient,
        GetDocumentFromManager,
        SendDeviceToClient,
        SendDocumentToClient,
        TransferError,
        TranferOk,
        InfoMessage,
        Prepare,
        SendToT3,
        SendToT3Micro,
        SendToT3ToGo,
        SaveToDisk,
        SaveToFtp,
        ReadFromManagerDevice,
        ReadFromManagerProject,
        ReadFromHdDevice,
        ReadFromHdProject,
        ToGoBoot,
        ConvertDeviceType,
        SymbolStixInit,
        ToGoBackupFotoVideo,
    }
}
