/*
 * Describes one main marble entry as a protobuf-net message: an ID, a Name string, a Money value,
 * a Resource string and two int fields, Introduce and NameId, under tags 1 to 6. Each property
 * wraps a private field set to the type's default, and MainHoodleFile carries the list of these
 * records.
 */
namespace GameDef {

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MainHoodleDefine")]
  public class MainHoodleDefine : global::ProtoBuf.IExtensible {
    private int _ID = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int ID {
      get { return _ID; }
      set { _ID = value; }
    }

    private string _Name = string.Empty;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Name {
      get { return _Name; }
      set { _Name = value; }
    }

    private int _Money = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Money", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int Money {
      get { return _Money; }
      set { _Money = value; }
    }

    /// <summary>
    /// Resource and Name both default to string.Empty, so an entry missing either one decodes with
    /// an empty string, not null.
    /// </summary>
    private string _Resource = string.Empty;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Resource", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Resource {
      get { return _Resource; }
      set { _Resource = value; }
    }

    private int _Introduce = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"Introduce", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int Introduce {
      get { return _Introduce; }
      set { _Introduce = value; }
    }

    private int _NameId = default(int);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"NameId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int NameId {
      get { return _NameId; }
      set { _NameId = value; }
    }
    /// <summary>
    /// protobuf-net stores fields with unrecognised tags in this extension object, so they are
    /// written back unchanged when the entry is re-serialized.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
