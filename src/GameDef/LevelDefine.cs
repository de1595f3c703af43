/*
 * Holds one level's settings as a protobuf-net message: eight int values, a SceneMaterial string
 * and a float MaxOverTime under tags 1 to 10. Each property only wraps a private field that starts
 * at the type's default. protobuf-net reads and writes the fields by their numbered ProtoMember
 * tags. LevelFile carries a list of these records, so a whole table of levels is decoded in one
 * pass.
 */
namespace GameDef {

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LevelDefine")]
  public class LevelDefine : global::ProtoBuf.IExtensible {
    private int _ID = default(int);
    /// <summary>
    /// The numbers 1 to 10 in the ProtoMember attributes are the wire tags, and renumbering or
    /// reusing one makes data already written decode into the wrong property. TwosComplement writes
    /// an int as a plain varint, so small positive values take one or two bytes while any negative
    /// value takes ten.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int ID {
      get { return _ID; }
      set { _ID = value; }
    }

    private int _MaxStep = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"MaxStep", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int MaxStep {
      get { return _MaxStep; }
      set { _MaxStep = value; }
    }

    private int _FirstReward = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"FirstReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int FirstReward {
      get { return _FirstReward; }
      set { _FirstReward = value; }
    }

    private int _NormalReward = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"NormalReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int NormalReward {
      get { return _NormalReward; }
      set { _NormalReward = value; }
    }

    private int _OneMoreTimeConsume = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"OneMoreTimeConsume", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int OneMoreTimeConsume {
      get { return _OneMoreTimeConsume; }
      set { _OneMoreTimeConsume = value; }
    }

    /// <summary>
    /// Strings start as string.Empty rather than null, matching the DefaultValue of "", so a record
    /// read without this field still returns an empty string.
    /// </summary>
    private string _SceneMaterial = string.Empty;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"SceneMaterial", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string SceneMaterial {
      get { return _SceneMaterial; }
      set { _SceneMaterial = value; }
    }

    private int _BeginGameEnergy = default(int);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"BeginGameEnergy", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int BeginGameEnergy {
      get { return _BeginGameEnergy; }
      set { _BeginGameEnergy = value; }
    }

    private int _RestartGameEnergy = default(int);
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"RestartGameEnergy", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int RestartGameEnergy {
      get { return _RestartGameEnergy; }
      set { _RestartGameEnergy = value; }
    }

    private int _EndGameEnergyRecover = default(int);
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"EndGameEnergyRecover", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int EndGameEnergyRecover {
      get { return _EndGameEnergyRecover; }
      set { _EndGameEnergyRecover = value; }
    }

    private float _MaxOverTime = default(float);
    /// <summary>
    /// FixedSize writes the float as four raw bytes; the member isn't required and its DefaultValue
    /// is 0, so a zero MaxOverTime is normally left out of the output and reads back as 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"MaxOverTime", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float MaxOverTime {
      get { return _MaxOverTime; }
      set { _MaxOverTime = value; }
    }
    /// <summary>
    /// protobuf-net keeps fields in the incoming data that match no tag here in this extension
    /// object, so they survive a read and write round trip instead of being dropped.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
