/*
 * Defines the protobuf-net contracts for the save data. Archive is the root message: it holds one
 * string key and a repeated list of ArchiveData messages, and each ArchiveData carries the entry's
 * ints, longs, bools and lists. Every member is bound to a fixed wire tag through ProtoMember, so
 * the tag numbers, not the property names, decide which stored bytes map back onto which field.
 * Scalar members pair a private backing field with a DefaultValue equal to that field's starting
 * value. The list members are created once and exposed only through getters, so the serializer
 * fills them in place.
 */
namespace ArchiveDef
{
      //序列化文件	
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ArchiveData")]
      public class ArchiveData : global::ProtoBuf.IExtensible
      {
            /// <summary>
            /// protobuf-net creates the instance through this public parameterless constructor
            /// before it assigns the fields read from the stream; nothing is set here, so each
            /// field starts at its initializer.
            /// </summary>
            public ArchiveData() {}
            
            /// <summary>
            /// Every scalar member has this shape: a backing field whose initializer equals the
            /// DefaultValue attribute. A value left at zero or false is therefore not written, and
            /// a field absent from the stream reads back as that same zero or false.
            /// </summary>
            private int _MaxLevel = default(int);
            /// <summary>
            /// Tag 1. TwosComplement writes the int as a plain varint with no zigzag step, so a
            /// small non-negative value takes one or two bytes while any negative value takes ten.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"MaxLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int MaxLevel
            {
                get { return _MaxLevel; }
                set { _MaxLevel = value; }
            }
            /// <summary>
            /// Tag 2. Tag numbers must stay unique within ArchiveData and must not change, because
            /// stored bytes are matched back to members by number; the order of the two attributes
            /// on a member has no effect.
            /// </summary>
            private int _NowMainHoodle = default(int);
            [global::System.ComponentModel.DefaultValue(default(int))]
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"NowMainHoodle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int NowMainHoodle
            {
                get { return _NowMainHoodle; }
                set { _NowMainHoodle = value; }
            }
            /// <summary>
            /// Tag 3 is a single int varint, unlike tag 5 below, which is repeated.
            /// </summary>
            private int _UnLockMainHoodles = default(int);
            [global::System.ComponentModel.DefaultValue(default(int))]
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"UnLockMainHoodles", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int UnLockMainHoodles
            {
                get { return _UnLockMainHoodles; }
                set { _UnLockMainHoodles = value; }
            }
            /// <summary>
            /// Tag 4. As with every int here, a value of 0 leaves no bytes on disk, so after
            /// loading a stored 0 and an absent field look the same.
            /// </summary>
            private int _Gold = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int Gold
            {
                get { return _Gold; }
                set { _Gold = value; }
            }
            /// <summary>
            /// Repeated int at tag 5. The list is readonly and has no setter, so deserialization
            /// adds decoded elements to this instance; because the constructor leaves it empty, a
            /// fresh load holds exactly the stored elements. With no IsPacked option, each element
            /// is written under its own tag, and an empty list writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _NewMainHoodles = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(5, Name=@"NewMainHoodles", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> NewMainHoodles
            {
                  get { return _NewMainHoodles; }
            }

            /// <summary>
            /// Tag 6. A bool is a one-byte varint of 0 or 1, and since false is the default, only
            /// true reaches the stream.
            /// </summary>
            private bool _MusicOn = default(bool);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"MusicOn", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool MusicOn
            {
                get { return _MusicOn; }
                set { _MusicOn = value; }
            }
            /// <summary>
            /// Tag 7 is a 64-bit long, also a plain varint; any long value round-trips, and larger
            /// magnitudes take more bytes, up to ten.
            /// </summary>
            private long _LastRefreshTime = default(long);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"LastRefreshTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long LastRefreshTime
            {
                get { return _LastRefreshTime; }
                set { _LastRefreshTime = value; }
            }
            /// <summary>
            /// Tag 8 is another get-only repeated int list, filled in place on load just like the
            /// list at tag 5.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _Rewards = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(8, Name=@"Rewards", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> Rewards
            {
                get { return _Rewards; }
            }

            private int _CurLanguage = default(int);
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"CurLanguage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int CurLanguage
            {
                get { return _CurLanguage; }
                set { _CurLanguage = value; }
            }
            private int _Energy = default(int);
            [global::System.ComponentModel.DefaultValue(default(int))]
            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"Energy", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int Energy
            {
                get { return _Energy; }
                set { _Energy = value; }
            }
            /// <summary>
            /// Tag 11 is a long with the same encoding and default rule as tag 7.
            /// </summary>
            private long _CostEnergyTick = default(long);
            [global::System.ComponentModel.DefaultValue(default(long))]
            [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"CostEnergyTick", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long CostEnergyTick
            {
                get { return _CostEnergyTick; }
                set { _CostEnergyTick = value; }
            }
            /// <summary>
            /// The bools at tags 12, 15, 18, 19, 20 and 21 follow the same shape as tag 6: only a
            /// true value is written.
            /// </summary>
            private bool _AlreadyUnlockLevel = default(bool);
            [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"AlreadyUnlockLevel", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool AlreadyUnlockLevel
            {
                get { return _AlreadyUnlockLevel; }
                set { _AlreadyUnlockLevel = value; }
            }
            /// <summary>
            /// Tag 13 is a long. protobuf-net identifies fields by tag, so the position of a member
            /// in the class does not affect which stored field it reads.
            /// </summary>
            private long _UnlimitedTick = default(long);
            [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"UnlimitedTick", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long UnlimitedTick
            {
                get { return _UnlimitedTick; }
                set { _UnlimitedTick = value; }
            }	

            private int _LatePageIndex = default(int);
            [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"LatePageIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int LatePageIndex
            {
                get { return _LatePageIndex; }
                set { _LatePageIndex = value; }
            }
            private bool _AlreadyForwardLevel = default(bool);
            [global::System.ComponentModel.DefaultValue(default(bool))]
            [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"AlreadyForwardLevel", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public bool AlreadyForwardLevel
            {
                get { return _AlreadyForwardLevel; }
                set { _AlreadyForwardLevel = value; }
            }
            /// <summary>
            /// Tag 16 is an int varint. Like every int here it has no zigzag encoding, so a
            /// negative value costs ten bytes.
            /// </summary>
            private int _BestEndlessScore = default(int);
            [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"BestEndlessScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int BestEndlessScore
            {
                get { return _BestEndlessScore; }
                set { _BestEndlessScore = value; }
            }

            /// <summary>
            /// Tag 17 is a repeated string. Each element is written as a length-prefixed UTF-8
            /// value under its own tag, and because the list has no setter, elements are appended
            /// to this instance on load.
            /// </summary>
            private readonly global::System.Collections.Generic.List<string> _CDK = new global::System.Collections.Generic.List<string>();
            [global::ProtoBuf.ProtoMember(17, Name=@"CDK", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<string> CDK
            {
                  get { return _CDK; }
            }

            private bool _AlreadyGiveScore = default(bool);
            [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"AlreadyGiveScore", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool AlreadyGiveScore
            {
                get { return _AlreadyGiveScore; }
                set { _AlreadyGiveScore = value; }
            }
            private bool _AlreadyRejectGetSkinGiveScore = default(bool);
            [global::System.ComponentModel.DefaultValue(default(bool))]
            [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"AlreadyRejectGetSkinGiveScore", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public bool AlreadyRejectGetSkinGiveScore
            {
                get { return _AlreadyRejectGetSkinGiveScore; }
                set { _AlreadyRejectGetSkinGiveScore = value; }
            }
            private bool _AlreadyRejectFinishBossLevelGiveScore = default(bool);
            [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"AlreadyRejectFinishBossLevelGiveScore", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool AlreadyRejectFinishBossLevelGiveScore
            {
                get { return _AlreadyRejectFinishBossLevelGiveScore; }
                set { _AlreadyRejectFinishBossLevelGiveScore = value; }
            }
            private bool _AlreadyRejectEndlessMaxScoreGiveScore = default(bool);
            [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"AlreadyRejectEndlessMaxScoreGiveScore", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool AlreadyRejectEndlessMaxScoreGiveScore
            {
                get { return _AlreadyRejectEndlessMaxScoreGiveScore; }
                set { _AlreadyRejectEndlessMaxScoreGiveScore = value; }
            }

			/// <summary>
			/// Tag 22 has no explicit initializer, but a C# int field starts at 0, which matches
			/// DefaultValue(0). It therefore behaves like the other ints: 0 is omitted, and a file
			/// without tag 22 loads with 0 here.
			/// </summary>
			private int _ArchiveVersion;
			[global::System.ComponentModel.DefaultValue(0)]
            [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name = @"ArchiveVersion", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int ArchiveVersion
            {
                get { return _ArchiveVersion; }
                set { _ArchiveVersion = value; }
            }

            /// <summary>
            /// Holds data for tags this class does not declare. GetExtensionObject creates the
            /// holder lazily, and only when createIfMissing is true; this lets protobuf-net keep
            /// unknown fields read from a file and write them out again on the next save.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
      	/// <summary>
      	/// The interface method is implemented explicitly, so it is reachable only through an
      	/// IExtensible reference, which is how protobuf-net calls it.
      	/// </summary>
      	global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      	{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      }
      
      /// <summary>
      /// Root message of the save file; ArchiveManager reads and writes one Archive as a whole.
      /// </summary>
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Archive")]
      public class Archive : global::ProtoBuf.IExtensible
      {
            public Archive() {}
            
            /// <summary>
            /// Tag 1, a string. It starts equal to its DefaultValue, so an unchanged key is omitted
            /// and an absent tag loads back as that initial value.
            /// </summary>
            private string _UniqueKey = "";
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"UniqueKey", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string UniqueKey
            {
                get { return _UniqueKey; }
                set { _UniqueKey = value; }
            }
            /// <summary>
            /// Tag 2 is a repeated embedded message. Each ArchiveData is written as a
            /// length-delimited sub-message under its own tag, and on load the entries are appended
            /// in stored order, so each entry keeps its index across a save and load.
            /// </summary>
            private readonly global::System.Collections.Generic.List<ArchiveDef.ArchiveData> _DataList = new global::System.Collections.Generic.List<ArchiveDef.ArchiveData>();
            [global::ProtoBuf.ProtoMember(2, Name=@"DataList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<ArchiveDef.ArchiveData> DataList
            {
                get { return _DataList; }
            }

            /// <summary>
            /// The same lazily created holder for unknown fields as in ArchiveData, kept separately
            /// for the root message.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
      	global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      	{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      }   
}
