/*
 * Wraps a native fill description that pairs a paint handle with an inside rule, and keeps the
 * managed Paint object alongside it for the getter to return. Setting Paint, or passing one to the
 * constructor, stores both the object and its handle, and null gives a zero handle.
 */
using System;
using TalvoDor.Pdf.Internal;
namespace TalvoDor.Pdf {
  public class FillParams : NativeBase {
    internal FillParamsNative Native;
    private Paint nativeObjectPaint;
    internal FillParams(FillParamsNative native) {
      this.Native = native;
      // Builds a new Paint around the native handle so the Paint getter has an object to return.
      this.nativeObjectPaint = new Paint(native.Paint);
    }
    public FillParams() {
      Init();
      this.Native = new FillParamsNative();
    }
    public FillParams(Paint paint, InsideRule fillRule) {
      Init();
      this.Native = new FillParamsNative();
      nativeObjectPaint = paint;
      this.Native.Paint = paint != null ? paint.Handle : IntPtr.Zero;
      this.Native.FillRule = fillRule;
    }
    public Paint Paint {
      get {
        return nativeObjectPaint;
      }
      set {
        nativeObjectPaint = value;
        this.Native.Paint = value != null ? value.Handle : IntPtr.Zero;
      }
    }
    public InsideRule FillRule {
      get {
        return this.Native.FillRule;
      }
      set {
        this.Native.FillRule = value;
      }
    }
    ~FillParams() {
    }
  }
}
