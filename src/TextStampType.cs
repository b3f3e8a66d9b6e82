/*
 * Kinds of text stamp; the tests pass one to CreateTextStampAnnotationRaw along with a point and
 * text.
 */
namespace TalvoDor.Pdf
{
    public enum TextStampType
    {
        Approved,
        Experimental,
        NotApproved,
        AsIs,
        Expired,
        NotForPublicRelease,
        Confidential,
        Final,
        Sold,
        Departmental,
        ForComment,
        TopSecret,
        Draft,
        ForPublicRelease,
    }
}
