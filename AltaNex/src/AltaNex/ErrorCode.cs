/*
 * Declares two private zero-valued status constants inside an internal class.
 */
namespace AltaNex
{
    class ErrorCode
    {
        private const int S_OK = 0;
        private const int ERROR_SUCCESS = 0;
    }
}
