/*
 * Holds the alpha and blend mode used when painting a group, keeping both in a
 * TransparencyParamsNative object that the properties read and write directly; both constructors
 * call Init first and then create that object.
 */
using TalvoDor.Pdf.Internal;
namespace TalvoDor.Pdf {
  public class TransparencyParams : NativeBase {
    internal TransparencyParamsNative Native;
    public TransparencyParams() {
      Init();
      this.Native = new TransparencyParamsNative();
    }
    public TransparencyParams(double alpha, BlendMode blendMode) {
      Init();
      this.Native = new TransparencyParamsNative();
      this.Native.Alpha = alpha;
      this.Native.BlendMode = blendMode;
    }
    public double Alpha {
      get {
        return this.Native.Alpha;
      }
      set {
        this.Native.Alpha = value;
      }
    }
    public BlendMode BlendMode {
      get {
        return this.Native.BlendMode;
      }
      set {
        this.Native.BlendMode = value;
      }
    }
  }
}
