using GalroRo.Interior.Data.DataConnection;
using GalroRo.Interior.Data.DataModel.Attributes;
using GalroRo.Interior.Data.DataModel.Field;
using GalroRo.Interior.Data.DataModel.Record;
using GalroRo.Interior.Data.DataModel.TypedAdaptor;

namespace DataLibraryExample
{
    // The rows of table item, mapped twice: as plain records (ItemRow) and as keyed ones (Item).
    // Fields map to columns by name without the "_" prefix; SQL parameters name them "@Name", or
    // "@Original_Name" for the value as it was loaded.

    /// <summary>A row with its identity as an auto field.</summary>
    [ObjectMap("_", null)]
    internal class ItemRow : DataObject
    {
        private DatumAuto<int> _Id = new DatumAuto<int>();
        private Datum<string> _Code = new Datum<string>();
        private Datum<string> _Name = new Datum<string>();
        private Datum<decimal> _Price = new Datum<decimal>();

        public ItemRow() { }

        public ItemRow(string strCode, string strName, decimal decPrice)
        {
            _Code.Value = strCode;
            _Name.Value = strName;
            _Price.Value = decPrice;
        }

        public int Id { get { return _Id.Value; } }
        public string Code { get { return _Code.Value; } }
        public string Name { get { return _Name.Value; } set { _Name.Value = value; } }
        public decimal Price { get { return _Price.Value; } set { _Price.Value = value; } }
    }

    internal class ItemRows : DataObjectCollection<ItemRow>
    {
        public void Add(ItemRow irAdd) { AddObject(irAdd); }
        public void Delete(ItemRow irDelete) { DeleteObject(irDelete); }
    }

    internal class ItemRowAdaptor : AdaptorUpdate<ItemRow>
    {
        public ItemRowAdaptor(ScopeConnection scSource) : base(scSource) { }

        public int Load(ItemRows irsTarget) { return Fill(irsTarget); }

        protected override bool UsingStoredProceedures { get { return false; } }
        protected override string GetSelectSQL() { return "SELECT id, code, name, price FROM item ORDER BY id"; }
        protected override string GetInsertSQL() { return "INSERT INTO item (code, name, price) VALUES (@Code, @Name, @Price)"; }
        protected override string GetUpdateSQL() { return "UPDATE item SET code = @Code, name = @Name, price = @Price, revision = revision + 1 WHERE id = @Original_Id"; }
        protected override string GetDeleteSQL() { return "DELETE FROM item WHERE id = @Original_Id"; }
    }

    /// <summary>The key of an item: its identity.</summary>
    [ObjectMap("_", null)]
    internal class ItemKey : KeyObject
    {
        private DatumAuto<int> _Id = new DatumAuto<int>();

        public ItemKey() { }
        public ItemKey(int intId) { _Id = new DatumAuto<int>(intId); }

        public int Id { get { return _Id.Value; } }
    }

    [ObjectMap("_", null)]
    internal class Item : DataObjectKeyed<ItemKey>
    {
        private Datum<string> _Code = new Datum<string>();
        private Datum<string> _Name = new Datum<string>();
        private Datum<decimal> _Price = new Datum<decimal>();

        public Item() { }
        public Item(ItemKey ikKey) : base(ikKey) { }

        public Item(string strCode, string strName, decimal decPrice)
        {
            _Code.Value = strCode;
            _Name.Value = strName;
            _Price.Value = decPrice;
        }

        public string Code { get { return _Code.Value; } }
        public string Name { get { return _Name.Value; } set { _Name.Value = value; } }
        public decimal Price { get { return _Price.Value; } set { _Price.Value = value; } }
    }

    internal class Items : DataObjectKeyedCollection<ItemKey, Item>
    {
        public void Add(Item itAdd) { AddObject(itAdd); }
        public void Delete(Item itDelete) { DeleteObject(itDelete); }
        /// <summary>The item with the key, read from the database when the collection lacks it.</summary>
        public Item Find(ItemKey ikFind, ItemAdaptor iaSource) { return FindFetch(ikFind, iaSource); }
    }

    internal class ItemAdaptor : AdaptorUpdateKeyed<ItemKey, Item>
    {
        public ItemAdaptor(ScopeConnection scSource) : base(scSource) { }

        public int Load(Items itsTarget) { return Fill(itsTarget); }

        protected override bool UsingStoredProceedures { get { return false; } }
        protected override string GetSelectSQL() { return "SELECT id, code, name, price FROM item ORDER BY id"; }
        protected override string GetSelectKeySQL() { return "SELECT id, code, name, price FROM item WHERE id = @Id"; }
        protected override string GetInsertSQL() { return "INSERT INTO item (code, name, price) VALUES (@Code, @Name, @Price)"; }
        protected override string GetUpdateSQL() { return "UPDATE item SET code = @Code, name = @Name, price = @Price, revision = revision + 1 WHERE id = @Original_Id"; }
        protected override string GetDeleteSQL() { return "DELETE FROM item WHERE id = @Original_Id"; }
    }
}
