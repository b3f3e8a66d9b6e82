namespace TalvoDor.Pdf
{
    /// <summary>
    /// You can add special behavior to text fields by defining additional flags.
    /// </summary>
    /// <remarks>More flags are defined in TextField class.</remarks>
    public class CombTextField : TextField
    {
        /// <summary>
        /// Constructor used by native handle initialization process.
        /// </summary>
        internal CombTextField(System.IntPtr handle) : base(handle) { }

        /// <summary>
        /// Factory method for dynamic object creation.
        /// </summary>
        internal static CombTextField CreateDynamicObject(System.IntPtr handle)
        {
            // Comb text fields need no extra native calls; they reuse all members inherited from
            // TextField.
            return new CombTextField(handle);
        }
    }
}
