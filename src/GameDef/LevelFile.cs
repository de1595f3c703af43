/*
 * Wraps the level table for protobuf-net: tag 1 is a repeated LevelDefine message, decoded into
 * LevelInfo in the order the records appear in the data.
 */
namespace GameDef {

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LevelFile")]
  public class LevelFile : global::ProtoBuf.IExtensible {
    /// <summary>
    /// The list is created once and has no setter, so protobuf-net appends decoded records into it;
    /// merging into an existing instance adds to its entries rather than replacing them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GameDef.LevelDefine> _LevelInfo = new global::System.Collections.Generic.List<GameDef.LevelDefine>();
    [global::ProtoBuf.ProtoMember(1, Name=@"LevelInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GameDef.LevelDefine> LevelInfo {
      get { return _LevelInfo; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
