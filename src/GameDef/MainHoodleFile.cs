/*
 * Wraps the marble table for protobuf-net: tag 1 is a repeated MainHoodleDefine message, decoded
 * into MainHoodlesInfo in data order.
 */
namespace GameDef {

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MainHoodleFile")]
  public class MainHoodleFile : global::ProtoBuf.IExtensible {
    /// <summary>
    /// The list has no setter and is never replaced; protobuf-net adds decoded entries to it in
    /// place, so merging into a used instance appends.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GameDef.MainHoodleDefine> _MainHoodlesInfo = new global::System.Collections.Generic.List<GameDef.MainHoodleDefine>();
    [global::ProtoBuf.ProtoMember(1, Name=@"MainHoodlesInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GameDef.MainHoodleDefine> MainHoodlesInfo {
      get { return _MainHoodlesInfo; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
