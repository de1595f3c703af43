/*
 * Wraps the reward pool for protobuf-net: tag 1 is a repeated RandomLibraryDefine message, decoded
 * into RandomLibraryInfo in data order.
 */
namespace GameDef {

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RandomLibraryFile")]
  public class RandomLibraryFile : global::ProtoBuf.IExtensible {
    /// <summary>
    /// The list is read-only and created once; protobuf-net appends into it, so merging into a used
    /// instance adds to the existing entries.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GameDef.RandomLibraryDefine> _RandomLibraryInfo = new global::System.Collections.Generic.List<GameDef.RandomLibraryDefine>();
    [global::ProtoBuf.ProtoMember(1, Name=@"RandomLibraryInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GameDef.RandomLibraryDefine> RandomLibraryInfo {
      get { return _RandomLibraryInfo; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
