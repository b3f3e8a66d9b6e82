/*
 * Builds the StrokeParamsNative handed to the engine. Both constructors call Init first. LineWidth
 * reads and writes straight through to the struct. Paint keeps the managed wrapper and copies its
 * handle into the struct, with null mapped to IntPtr.Zero.
 */
using System;
using TalvoDor.Pdf.Internal;
namespace TalvoDor.Pdf {
  public class StrokeParams : NativeBase {
    internal StrokeParamsNative Native;
    /// <summary>
    /// Keeping the Paint referenced keeps its wrapper alive, so its finalizer cannot close the
    /// handle the struct still holds.
    /// </summary>
    private Paint nativeObjectPaint;
    public StrokeParams() {
      Init();
      this.Native = new StrokeParamsNative();
    }
    public StrokeParams(Paint paint, double lineWidth) {
      Init();
      this.Native = new StrokeParamsNative();
      nativeObjectPaint = paint;
      this.Native.Paint = paint != null ? paint.Handle : IntPtr.Zero;
      this.Native.LineWidth = lineWidth;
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
    public double LineWidth {
      get {
        return this.Native.LineWidth;
      }
      set {
        this.Native.LineWidth = value;
      }
    }
  }
}
