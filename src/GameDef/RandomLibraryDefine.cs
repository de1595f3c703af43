/*
 * Defines one entry of a random reward pool as a protobuf-net message with an ID, a RewardType
 * under tag 2, an int SkinIdOrNum and two float probabilities. The RandomLibraryFile list holds
 * these entries.
 */
namespace GameDef {

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RandomLibraryDefine")]
  public class RandomLibraryDefine : global::ProtoBuf.IExtensible {
    private int _ID = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int ID {
      get { return _ID; }
      set { _ID = value; }
    }

    /// <summary>
    /// The field initialiser and DefaultValue both use Gold. A Gold entry is normally left out when
    /// written, and because the two agree it still comes back as Gold when read.
    /// </summary>
    private GameDef.RewardType _Type = GameDef.RewardType.Gold;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(GameDef.RewardType.Gold)]
    public GameDef.RewardType Type {
      get { return _Type; }
      set { _Type = value; }
    }

    private int _SkinIdOrNum = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"SkinIdOrNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int SkinIdOrNum {
      get { return _SkinIdOrNum; }
      set { _SkinIdOrNum = value; }
    }

    /// <summary>
    /// Both probabilities are FixedSize floats, four bytes each on the wire, and read back as 0
    /// when absent.
    /// </summary>
    private float _ShowProbability = default(float);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ShowProbability", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float ShowProbability {
      get { return _ShowProbability; }
      set { _ShowProbability = value; }
    }

    private float _GetProbability = default(float);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"GetProbability", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float GetProbability {
      get { return _GetProbability; }
      set { _GetProbability = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
