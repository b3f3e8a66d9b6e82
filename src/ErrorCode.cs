/*
 * Engine error codes; 0 is Success, which ThrowLastError treats as no error.
 */
namespace TalvoDor.Pdf
{
    public enum ErrorCode
    {
        Success = 0,
        Unknown = 1,
        IllegalArgument = 2,
        IllegalState = 3,
        NotFound = 4,
        Corrupt = 5,
        Password = 6,
        UnsupportedFeature = 7,
        IO = 8,
        NoMatchingElement = 9,
    }
}
