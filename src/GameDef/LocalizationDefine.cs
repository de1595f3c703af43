/*
 * Stores one text entry as a protobuf-net message: an int ID under tag 1 and the same text in
 * seven languages under tags 2 to 8, one string property per language. Every string defaults to
 * string.Empty, so a language left out of the data reads back as an empty string rather than null.
 * LocalizationFile holds the list of these entries.
 */
namespace GameDef {

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LocalizationDefine")]
  public class LocalizationDefine : global::ProtoBuf.IExtensible {
    private int _ID = default(int);
    /// <summary>
    /// ID is written as a varint. As with every member here, a value equal to its DefaultValue is
    /// normally omitted when serialized.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int ID {
      get { return _ID; }
      set { _ID = value; }
    }

    private string _ChineseSimplified = string.Empty;
    /// <summary>
    /// DataFormat.Default makes protobuf write each string as length-prefixed UTF-8 bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ChineseSimplified", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string ChineseSimplified {
      get { return _ChineseSimplified; }
      set { _ChineseSimplified = value; }
    }

    private string _ChineseTraditional = string.Empty;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ChineseTraditional", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string ChineseTraditional {
      get { return _ChineseTraditional; }
      set { _ChineseTraditional = value; }
    }

    private string _English = string.Empty;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"English", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string English {
      get { return _English; }
      set { _English = value; }
    }

    private string _Arabic = string.Empty;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"Arabic", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Arabic {
      get { return _Arabic; }
      set { _Arabic = value; }
    }

    private string _German = string.Empty;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"German", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string German {
      get { return _German; }
      set { _German = value; }
    }

    private string _French = string.Empty;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"French", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string French {
      get { return _French; }
      set { _French = value; }
    }

    private string _Spain = string.Empty;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"Spain", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Spain {
      get { return _Spain; }
      set { _Spain = value; }
    }
    /// <summary>
    /// Fields with tags unknown to this class are kept here by protobuf-net and written back out,
    /// so newer data isn't lost on a round trip.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
