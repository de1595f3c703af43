/*
 * Wraps the text table for protobuf-net: tag 1 is a repeated LocalizationDefine message, decoded
 * into LocalizationInfo in data order.
 */
namespace GameDef {

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LocalizationFile")]
  public class LocalizationFile : global::ProtoBuf.IExtensible {
    /// <summary>
    /// The read-only list has no setter; protobuf-net fills it in place, so merging into a used
    /// instance appends to what is already there.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GameDef.LocalizationDefine> _LocalizationInfo = new global::System.Collections.Generic.List<GameDef.LocalizationDefine>();
    [global::ProtoBuf.ProtoMember(1, Name=@"LocalizationInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GameDef.LocalizationDefine> LocalizationInfo {
      get { return _LocalizationInfo; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
