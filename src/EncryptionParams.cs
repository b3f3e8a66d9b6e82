/*
 * Holds the user and owner passwords and the permission flags for document encryption in a
 * native-layout value, keeping each password's size field in step with its string. The public
 * constructors call Init and then build a fresh native value. The internal constructor adopts one
 * that is already filled in. Every property reads and writes straight through Native, so a change
 * is visible in the native value at once.
 */
using System;
using TalvoDor.Pdf.Internal;
namespace TalvoDor.Pdf {
  public class EncryptionParams : NativeBase {
    internal EncryptionParamsNative Native;
    /// <summary>
    /// Takes the native value as it is, with no size fields recomputed, so the sizes stay whatever
    /// the supplied value carried.
    /// </summary>
    internal EncryptionParams(EncryptionParamsNative native) {
      this.Native = native;
    }
    public EncryptionParams() {
      Init();
      this.Native = new EncryptionParamsNative();
    }
    public EncryptionParams(string userPassword, string ownerPassword, Permission permissions) {
      Init();
      this.Native = new EncryptionParamsNative();
      // Null and empty passwords both become null with size zero, so the pointer and its length
      // always agree. Otherwise the string is stored with its length in UTF-16 characters, so
      // "abc" gives size 3.
      this.Native.UserPassword = string.IsNullOrEmpty(userPassword) ? null : userPassword;
      this.Native.sizeOfUserPassword = string.IsNullOrEmpty(userPassword) ? IntPtr.Zero : (IntPtr)userPassword.Length;
      this.Native.OwnerPassword = string.IsNullOrEmpty(ownerPassword) ? null : ownerPassword;
      this.Native.sizeOfOwnerPassword = string.IsNullOrEmpty(ownerPassword) ? IntPtr.Zero : (IntPtr)ownerPassword.Length;
      this.Native.Permissions = permissions;
    }
    public string UserPassword {
      get {
        // A null stored password is read back as an empty string, so this getter never returns
        // null.
        if (!string.IsNullOrEmpty(this.Native.UserPassword)) {
          return this.Native.UserPassword;
        }
        return "";
      }
      set {
        // Uses the same mapping as the constructor, so setting "" clears both the pointer and its
        // size, and reading it back gives "".
        this.Native.UserPassword = string.IsNullOrEmpty(value) ? null : value;
        this.Native.sizeOfUserPassword = string.IsNullOrEmpty(value) ? IntPtr.Zero : (IntPtr)value.Length;
      }
    }
    public string OwnerPassword {
      get {
        if (!string.IsNullOrEmpty(this.Native.OwnerPassword)) {
          return this.Native.OwnerPassword;
        }
        return "";
      }
      set {
        this.Native.OwnerPassword = string.IsNullOrEmpty(value) ? null : value;
        this.Native.sizeOfOwnerPassword = string.IsNullOrEmpty(value) ? IntPtr.Zero : (IntPtr)value.Length;
      }
    }
    public Permission Permissions {
      get {
        // Flags are stored and returned unchanged, and no combination of them is checked here.
        return this.Native.Permissions;
      }
      set {
        this.Native.Permissions = value;
      }
    }
    ~EncryptionParams() {
    }
  }
}
