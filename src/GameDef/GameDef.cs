/*
 * Defines the protocol-buffer contracts for the client's configuration tables, which protobuf-net
 * reads and writes. ClientConfig is the root. Each of its ten sections is a reference to a wrapper
 * class whose single repeated field holds the rows; for example, CDKDefineFile holds CDKDefine
 * entries, and each entry carries a list of GiftInfo rewards. Every class keeps an extension
 * object, so fields with tags it does not declare survive a read followed by a write. The tag
 * number on each ProtoMember identifies the field in the data, not the member name or its order in
 * the source, so tags must stay fixed once data has been written.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace GameDef {
  
    /// <summary>
    /// One reward inside a redeem code entry: a gift type and an amount, keyed by ID. Every member
    /// has IsRequired false, so protobuf-net skips a value equal to its DefaultValue when writing.
    /// A field missing from the data leaves the member at its C# initial value when reading.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GiftInfo")]
    public class GiftInfo : global::ProtoBuf.IExtensible
    {
        
        /// <summary>
        /// With TwosComplement the int is written as a plain varint. An ID of 300 takes two bytes,
        /// while any negative ID such as -1 is sign-extended and always takes ten bytes.
        /// </summary>
        private int _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// Enum values are written as their underlying integer, so renumbering the GiftType members
        /// would change the meaning of data already stored.
        /// </summary>
        private GiftType _Type;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(GiftType.EnergyType)]
        public GiftType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        /// <summary>
        /// A gift with Amount 0 matches the default and is not written. On reading, an explicit 0
        /// and a missing field both give 0.
        /// </summary>
        private int _Amount;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Amount
        {
            get { return _Amount; }
            set { _Amount = value; }
        }

        /// <summary>
        /// Holds fields whose tags this class does not declare. They are captured while reading, so
        /// writing the object back emits them again. It stays null until something asks for it with
        /// createIfMissing true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Explicit interface implementation, so the method is reachable only through an
        /// IExtensible reference. Extensible.GetExtensionObject creates the backing store on demand
        /// and assigns it through the ref parameter.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// One redeemable code: an ID, a display name, the code string in Key, and the gifts it grants.
    /// Nothing here requires IDs or Keys to be unique; the wrapper list keeps every row exactly as
    /// read, duplicates included.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CDKDefine")]
    public class CDKDefine : global::ProtoBuf.IExtensible
    {
        
        private int _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// Initialized to string.Empty, so a row read without a Name yields an empty string rather
        /// than null. An empty Name also equals the DefaultValue, so it is not written.
        /// </summary>
        private string _Name = string.Empty;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// Follows the same empty-string rule as Name. Any comparison against an entered code will
        /// see an empty Key for a row that never set one.
        /// </summary>
        private string _Key = string.Empty;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Key", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Key
        {
            get { return _Key; }
            set { _Key = value; }
        }

        /// <summary>
        /// Readonly and getter-only. protobuf-net fills the list by calling Add on the instance
        /// returned here, so deserializing into an object that already has gifts appends to them
        /// rather than replacing them. Each GiftInfo is written under tag 4 as a length-delimited
        /// sub-message, in list order.
        /// </summary>
        private readonly global::System.Collections.Generic.List<GiftInfo> _Gift = new global::System.Collections.Generic.List<GiftInfo>();
        [global::ProtoBuf.ProtoMember(4, Name=@"Gift", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GiftInfo> Gift
        {
            get { return _Gift; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// Wrapper that holds every redeem code row as one repeated field, so the whole table travels
    /// as a single message.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CDKDefineFile")]
    public class CDKDefineFile : global::ProtoBuf.IExtensible
    {
        
        /// <summary>
        /// The list is created together with the object, so a file with no rows produces an empty
        /// list, never null.
        /// </summary>
        private readonly global::System.Collections.Generic.List<CDKDefine> _CDKInfo = new global::System.Collections.Generic.List<CDKDefine>();
        [global::ProtoBuf.ProtoMember(1, Name=@"CDKInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<CDKDefine> CDKInfo
        {
            get { return _CDKInfo; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// Root message that bundles every configuration table. Each section is a separate sub-message
    /// under its own tag, from 1 to 10.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ClientConfig")]
    public class ClientConfig : global::ProtoBuf.IExtensible
    {
        
        /// <summary>
        /// Reference-typed sections start as null, and DefaultValue(null) means a null section is
        /// simply not written. After reading data that lacks tag 1, LocalizationInfo stays null, so
        /// callers need a null check before using it.
        /// </summary>
        private LocalizationFile _LocalizationInfo;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"LocalizationInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public LocalizationFile LocalizationInfo
        {
            get { return _LocalizationInfo; }
            set { _LocalizationInfo = value; }
        }

        /// <summary>
        /// The coin shop table comes in under tag 2. Like every section, it is absent rather than
        /// empty when the data leaves it out.
        /// </summary>
        private CoinDefineFile _CoinInfo;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"CoinInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public CoinDefineFile CoinInfo
        {
            get { return _CoinInfo; }
            set { _CoinInfo = value; }
        }

        private MainHoodleFile _MainHoodleInfo;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"MainHoodleInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public MainHoodleFile MainHoodleInfo
        {
            get { return _MainHoodleInfo; }
            set { _MainHoodleInfo = value; }
        }

        private LevelFile _LevelInfo;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"LevelInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public LevelFile LevelInfo
        {
            get { return _LevelInfo; }
            set { _LevelInfo = value; }
        }

        private RandomLibraryFile _RandomLibraryInfo;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"RandomLibraryInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public RandomLibraryFile RandomLibraryInfo
        {
            get { return _RandomLibraryInfo; }
            set { _RandomLibraryInfo = value; }
        }

        /// <summary>
        /// Tags 6 to 9 carry the endless-mode tables: generation rules, items, obstacles and
        /// triggers. Each one is a wrapper holding a single list.
        /// </summary>
        private EndLessCreateRuleFile _EndLessCreateRuleInfo;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"EndLessCreateRuleInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public EndLessCreateRuleFile EndLessCreateRuleInfo
        {
            get { return _EndLessCreateRuleInfo; }
            set { _EndLessCreateRuleInfo = value; }
        }

        private EndLessItemFile _EndLessItemInfo;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"EndLessItemInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public EndLessItemFile EndLessItemInfo
        {
            get { return _EndLessItemInfo; }
            set { _EndLessItemInfo = value; }
        }

        private EndLessObstacleFile _EndLessObstacleInfo;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"EndLessObstacleInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public EndLessObstacleFile EndLessObstacleInfo
        {
            get { return _EndLessObstacleInfo; }
            set { _EndLessObstacleInfo = value; }
        }

        private EndLessTriggerFile _EndLessTriggerInfo;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"EndLessTriggerInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public EndLessTriggerFile EndLessTriggerInfo
        {
            get { return _EndLessTriggerInfo; }
            set { _EndLessTriggerInfo = value; }
        }

        /// <summary>
        /// The redeem code table uses tag 10. Sections are told apart only by tag, so adding a
        /// section needs a tag not already used in this class.
        /// </summary>
        private CDKDefineFile _CDKInfo;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"CDKInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public CDKDefineFile CDKInfo
        {
            get { return _CDKInfo; }
            set { _CDKInfo = value; }
        }

        /// <summary>
        /// Top-level sections this class does not know are kept here instead of being dropped.
        /// Config data carrying tags above 10 therefore still round-trips through this class.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// One coin shop pack: the number of coins (Num), the displayed price, the store product ID,
    /// and the pack's CoinType.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CoinDefine")]
    public class CoinDefine : global::ProtoBuf.IExtensible
    {
        
        private int _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private int _Num;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Num
        {
            get { return _Num; }
            set { _Num = value; }
        }

        /// <summary>
        /// A float with FixedSize, so it always takes four bytes on the wire. As binary floating
        /// point, a price like 0.99 is held only approximately, which matters when it is formatted
        /// or compared for equality.
        /// </summary>
        private float _Price;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Price", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float Price
        {
            get { return _Price; }
            set { _Price = value; }
        }

        /// <summary>
        /// Declared before Type but carries tag 5, while Type carries tag 4. protobuf-net orders
        /// fields by tag, so moving the declarations changes nothing in the data, whereas changing
        /// a tag would.
        /// </summary>
        private string _ProductID = string.Empty;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"ProductID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ProductID
        {
            get { return _ProductID; }
            set { _ProductID = value; }
        }

        /// <summary>
        /// Written as the enum's underlying integer under tag 4. A pack whose Type equals the
        /// DefaultValue CoinType.Coin has no Type field in the data.
        /// </summary>
        private CoinType _Type;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(CoinType.Coin)]
        public CoinType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Wrapper for the shop packs. Rows keep the order they had in the data, which is the order of
    /// the CoinInfo list.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CoinDefineFile")]
    public class CoinDefineFile : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<CoinDefine> _CoinInfo = new global::System.Collections.Generic.List<CoinDefine>();
        [global::ProtoBuf.ProtoMember(1, Name=@"CoinInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<CoinDefine> CoinInfo
        {
            get { return _CoinInfo; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// One endless-mode generation rule for a Level, pairing three integer lists with three counts.
    /// Each count is a separate field: nothing in this class ties TriggerNum to the length of
    /// Trigger, or the other pairs to each other, so a count larger than its list is stored as
    /// given.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EndLessCreateRuleDefine")]
    public class EndLessCreateRuleDefine : global::ProtoBuf.IExtensible
    {
        
        private int _Level;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Level
        {
            get { return _Level; }
            set { _Level = value; }
        }

        /// <summary>
        /// Repeated ints without IsPacked, so each element is written with its own key. A Trigger
        /// list of 3 and 5 becomes two key-value pairs of two bytes each, four bytes in total.
        /// Reading into an existing object appends to the list.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _Trigger = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(2, Name=@"Trigger", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> Trigger
        {
            get { return _Trigger; }
        }

        /// <summary>
        /// A count of 0 equals the default and is left out of the data, so a reader cannot tell an
        /// explicit 0 from a missing field.
        /// </summary>
        private int _TriggerNum;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"TriggerNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int TriggerNum
        {
            get { return _TriggerNum; }
            set { _TriggerNum = value; }
        }

        /// <summary>
        /// Uses the same unpacked encoding and append behaviour as Trigger, under tag 4, and is
        /// paired with ObstacleNum under tag 5.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _Obstacle = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(4, Name=@"Obstacle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> Obstacle
        {
            get { return _Obstacle; }
        }

        private int _ObstacleNum;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"ObstacleNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ObstacleNum
        {
            get { return _ObstacleNum; }
            set { _ObstacleNum = value; }
        }

        /// <summary>
        /// Uses tag 6 and is paired with ItemNum under tag 7. An empty list writes nothing at all
        /// and reads back as an empty list.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _Item = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(6, Name=@"Item", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> Item
        {
            get { return _Item; }
        }

        private int _ItemNum;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"ItemNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ItemNum
        {
            get { return _ItemNum; }
            set { _ItemNum = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// Wrapper for the rule rows. Level is a plain field on each row, so finding the rule for a
    /// level means scanning or indexing this list, which may hold several rows, or none, for the
    /// same Level.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EndLessCreateRuleFile")]
    public class EndLessCreateRuleFile : global::ProtoBuf.IExtensible
    {
        
        private readonly global::System.Collections.Generic.List<EndLessCreateRuleDefine> _EndLessCreateRuleInfo = new global::System.Collections.Generic.List<EndLessCreateRuleDefine>();
        [global::ProtoBuf.ProtoMember(1, Name=@"EndLessCreateRuleInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<EndLessCreateRuleDefine> EndLessCreateRuleInfo
        {
            get { return _EndLessCreateRuleInfo; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// One endless-mode item: ID, Name, an ItemType, two integer parameters, a price, a score and a
    /// Resource string. This class gives Parm1 and Parm2 no fixed meaning; they are stored as plain
    /// signed ints.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EndLessItemDefine")]
    public class EndLessItemDefine : global::ProtoBuf.IExtensible
    {
        
        private int _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private string _Name = string.Empty;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private ItemType _Type;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(ItemType.AddNowSpeed)]
        public ItemType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        private int _Parm1;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Parm1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Parm1
        {
            get { return _Parm1; }
            set { _Parm1 = value; }
        }

        private int _Parm2;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"Parm2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Parm2
        {
            get { return _Parm2; }
            set { _Parm2 = value; }
        }

        /// <summary>
        /// An integer price, unlike the float Price of CoinDefine. The two are separate fields in
        /// separate messages and share only a name.
        /// </summary>
        private int _Price;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"Price", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Price
        {
            get { return _Price; }
            set { _Price = value; }
        }

        private int _Score;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"Score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Score
        {
            get { return _Score; }
            set { _Score = value; }
        }

        /// <summary>
        /// Holds the string exactly as written in the data. Like Name, it is never null after
        /// reading unless a caller assigns null.
        /// </summary>
        private string _Resource = string.Empty;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"Resource", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Resource
        {
            get { return _Resource; }
            set { _Resource = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// Wrapper holding the item rows under tag 1, in data order. The list is never null.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EndLessItemFile")]
    public class EndLessItemFile : global::ProtoBuf.IExtensible
    {
        
        private readonly global::System.Collections.Generic.List<EndLessItemDefine> _EndLessItemInfo = new global::System.Collections.Generic.List<EndLessItemDefine>();
        [global::ProtoBuf.ProtoMember(1, Name=@"EndLessItemInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<EndLessItemDefine> EndLessItemInfo
        {
            get { return _EndLessItemInfo; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// One endless-mode obstacle row. It has the same layout as EndLessItemDefine, except that tag
    /// 6 holds BrokenTimes instead of a price.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EndLessObstacleDefine")]
    public class EndLessObstacleDefine : global::ProtoBuf.IExtensible
    {
        
        private int _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private string _Name = string.Empty;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private ObstacleType _Type;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(ObstacleType.Normal)]
        public ObstacleType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        private int _Parm1;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Parm1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Parm1
        {
            get { return _Parm1; }
            set { _Parm1 = value; }
        }

        private int _Parm2;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"Parm2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Parm2
        {
            get { return _Parm2; }
            set { _Parm2 = value; }
        }

        /// <summary>
        /// A plain signed int with no range check. Zero and negative values are stored as given,
        /// and a negative one costs ten bytes on the wire.
        /// </summary>
        private int _BrokenTimes;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"BrokenTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int BrokenTimes
        {
            get { return _BrokenTimes; }
            set { _BrokenTimes = value; }
        }

        private int _Score;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"Score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Score
        {
            get { return _Score; }
            set { _Score = value; }
        }

        private string _Resource = string.Empty;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"Resource", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Resource
        {
            get { return _Resource; }
            set { _Resource = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// Wrapper holding the obstacle rows. Reading into an existing instance appends rows instead of
    /// clearing the old ones.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EndLessObstacleFile")]
    public class EndLessObstacleFile : global::ProtoBuf.IExtensible
    {
        
        private readonly global::System.Collections.Generic.List<EndLessObstacleDefine> _EndLessObstacleInfo = new global::System.Collections.Generic.List<EndLessObstacleDefine>();
        [global::ProtoBuf.ProtoMember(1, Name=@"EndLessObstacleInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<EndLessObstacleDefine> EndLessObstacleInfo
        {
            get { return _EndLessObstacleInfo; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// One endless-mode trigger: ID and Name, then LifeReward, Attacke and Score as signed ints,
    /// and a Resource string under tag 6.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EndLessTriggerDefine")]
    public class EndLessTriggerDefine : global::ProtoBuf.IExtensible
    {
        
        private int _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private string _Name = string.Empty;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private int _LifeReward;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"LifeReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int LifeReward
        {
            get { return _LifeReward; }
            set { _LifeReward = value; }
        }

        /// <summary>
        /// The binary encoding identifies this field by tag 4 alone. The Name in ProtoMember
        /// matters only where protobuf-net emits names, such as a generated schema, so renaming the
        /// C# property alone leaves stored binary config readable.
        /// </summary>
        private int _Attacke;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Attacke", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Attacke
        {
            get { return _Attacke; }
            set { _Attacke = value; }
        }

        private int _Score;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"Score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Score
        {
            get { return _Score; }
            set { _Score = value; }
        }

        private string _Resource = string.Empty;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"Resource", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Resource
        {
            get { return _Resource; }
            set { _Resource = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// Wrapper holding the trigger rows under tag 1. Each row is a length-delimited sub-message, so
    /// an empty list adds no bytes to the data.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EndLessTriggerFile")]
    public class EndLessTriggerFile : global::ProtoBuf.IExtensible
    {
        
        private readonly global::System.Collections.Generic.List<EndLessTriggerDefine> _EndLessTriggerInfo = new global::System.Collections.Generic.List<EndLessTriggerDefine>();
        [global::ProtoBuf.ProtoMember(1, Name=@"EndLessTriggerInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<EndLessTriggerDefine> EndLessTriggerInfo
        {
            get { return _EndLessTriggerInfo; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
