using GalroRo.Interior.Data.DataConnection;
using GalroRo.Interior.Data.DataModel.Attributes;
using GalroRo.Interior.Data.DataModel.Field;
using GalroRo.Interior.Data.DataModel.Record;
using GalroRo.Interior.Data.DataModel.TypedAdaptor;

namespace Tests.Data
{
    // Rows of test_item as plain records (Row) and as keyed ones (Item keyed by ItemKey).

    [ObjectMap("_", null)]
    internal class Row : DataObject
    {
        private DatumAuto<int> _Id = new DatumAuto<int>();
        private Datum<string> _Code = new Datum<string>();
        private Datum<string> _Name = new Datum<string>();
        private Datum<decimal> _Price = new Datum<decimal>();

        public Row() { }
        public Row(string strCode, string strName) { _Code.Value = strCode; _Name.Value = strName; }

        public int Id { get { return _Id.Value; } }
        public string Code { get { return _Code.Value; } }
        public string Name { get { return _Name.Value; } set { _Name.Value = value; } }
        public decimal Price { get { return _Price.Value; } set { _Price.Value = value; } }
    }

    internal class Rows : DataObjectCollection<Row>
    {
        public void Add(Row rwAdd) { AddObject(rwAdd); }
        public void Delete(Row rwDelete) { DeleteObject(rwDelete); }
    }

    internal class RowAdaptor : AdaptorUpdate<Row>
    {
        public RowAdaptor(ScopeConnection scSource) : base(scSource) { }

        public int Load(Rows rwsTarget) { return Fill(rwsTarget); }

        protected override bool UsingStoredProceedures { get { return false; } }
        protected override string GetSelectSQL() { return "SELECT id, code, name, price FROM test_item ORDER BY id"; }
        protected override string GetInsertSQL() { return "INSERT INTO test_item (code, name, price) VALUES (@Code, @Name, @Price)"; }
        protected override string GetUpdateSQL() { return "UPDATE test_item SET code = @Code, name = @Name, price = @Price, revision = revision + 1 WHERE id = @Original_Id"; }
        protected override string GetDeleteSQL() { return "DELETE FROM test_item WHERE id = @Original_Id"; }
    }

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
        public Item(string strCode, string strName) { _Code.Value = strCode; _Name.Value = strName; }

        public string Code { get { return _Code.Value; } }
        public string Name { get { return _Name.Value; } set { _Name.Value = value; } }
    }

    internal class Items : DataObjectKeyedCollection<ItemKey, Item>
    {
        public void Add(Item itAdd) { AddObject(itAdd); }
        public Item Find(ItemKey ikFind, ItemAdaptor iaSource) { return FindFetch(ikFind, iaSource); }
    }

    internal class ItemAdaptor : AdaptorUpdateKeyed<ItemKey, Item>
    {
        public ItemAdaptor(ScopeConnection scSource) : base(scSource) { }

        public int Load(Items itsTarget) { return Fill(itsTarget); }

        protected override bool UsingStoredProceedures { get { return false; } }
        protected override string GetSelectSQL() { return "SELECT id, code, name, price FROM test_item ORDER BY id"; }
        protected override string GetSelectKeySQL() { return "SELECT id, code, name, price FROM test_item WHERE id = @Id"; }
        protected override string GetInsertSQL() { return "INSERT INTO test_item (code, name, price) VALUES (@Code, @Name, @Price)"; }
        protected override string GetUpdateSQL() { return "UPDATE test_item SET code = @Code, name = @Name, price = @Price WHERE id = @Original_Id"; }
        protected override string GetDeleteSQL() { return "DELETE FROM test_item WHERE id = @Original_Id"; }
    }
}
