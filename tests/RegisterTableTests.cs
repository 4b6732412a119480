/*
 * Tests ExpandableRegisterViewModel on its own, with RegisterItemViewModel rows whose read and
 * write delegates are test lambdas. Table builds one row per group name, named Reg0, Reg1 and so
 * on, with the address equal to the index. Columns flattens RegistersCollection into per-column
 * name lists, so layouts compare as plain data. The tests cover bulk commands skipping
 * RegSoftReset, column splitting that keeps a group together, dropping empty columns, RemoveList's
 * floor of one column, and the IsDirty flag.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using register_access.ViewModels;
using Xunit;

namespace Tests
{
    public class RegisterTableTests
    {
        static ExpandableRegisterViewModel Table(params string[] groups)
        {
            var table = new ExpandableRegisterViewModel();
            for (int i = 0; i < groups.Length; i++)
                table.Registers.Add(new RegisterItemViewModel("Reg" + i, (byte)i, 0, groups[i], null, null));
            return table;
        }

        static List<List<string>> Columns(ExpandableRegisterViewModel table)
        {
            return table.RegistersCollection.Select(c => c.Registers.Select(r => r.Name).ToList()).ToList();
        }

        [Fact]
        public void ReadAllAndWriteAllSkipSoftReset()
        {
            var table = new ExpandableRegisterViewModel();
            var written = new List<byte>();
            var read = new List<byte>();
            foreach (var name in new[] { "RegA", "RegSoftReset", "RegB" })
            {
                // The address equals the position, so RegSoftReset sits at 1 and the expected
                // lists hold 0 and 2.
                byte address = (byte)table.Registers.Count;
                table.Registers.Add(new RegisterItemViewModel(name, address, 0,
                    (a, d) => { written.Add(a); return true; },
                    (byte a, ref byte d) => { read.Add(a); return true; }));
            }

            table.ReadAllCommand.Execute(null);
            table.WriteAllCommand.Execute(null);

            Assert.Equal(new byte[] { 0, 2 }, read);
            Assert.Equal(new byte[] { 0, 2 }, written);
        }

        [Fact]
        public void ReflowPlacesEveryRegisterOnceInOrder()
        {
            // Ten registers in three columns leave one over for the last column.
            var table = Table(Enumerable.Range(0, 10).Select(i => "G" + i).ToArray());

            // Every group name differs, so only the split decides placement; the columns joined in
            // order must give back every row once.
            table.AddList(3);

            Assert.Equal(3, table.NumberOfLists);
            Assert.Equal(table.Registers.Select(r => r.Name), Columns(table).SelectMany(c => c));
        }

        [Fact]
        public void SplitJustAfterAGroupsFirstItemMovesItToTheNextColumn()
        {
            var table = Table("A", "B", "B", "B");

            // Four rows in two columns would cut after Reg1, the first B. Reg1 moves forward so
            // group B stays whole, which leaves Reg0 alone.
            table.AddList(2);

            Assert.Equal(new[] { new List<string> { "Reg0" }, new List<string> { "Reg1", "Reg2", "Reg3" } }, Columns(table));
        }

        [Fact]
        public void AddListDropsEmptyColumnsAndAnnouncesOneChange()
        {
            var table = Table("A", "B");
            var changes = new List<NotifyCollectionChangedAction>();
            // Subscribing before AddList counts every event raised while the columns are rebuilt.
            table.RegistersCollection.CollectionChanged += (sender, e) => changes.Add(e.Action);

            table.AddList(3);

            // Two registers in three columns fill only the last one; the two left empty go.
            Assert.Equal(1, table.NumberOfLists);
            Assert.Equal(2, table.RegistersCollection[0].Registers.Count);
            // A single Reset shows the rebuild was announced once rather than column by column.
            Assert.Equal(NotifyCollectionChangedAction.Reset, Assert.Single(changes));
        }

        [Fact]
        public void RemoveListKeepsOneColumn()
        {
            var table = Table("A", "B", "C");
            table.AddList(3);

            // Asking to remove more columns than exist stops at one column, which then holds all
            // three rows.
            table.RemoveList(5);

            Assert.Equal(1, table.NumberOfLists);
            Assert.Equal(3, table.RegistersCollection[0].Registers.Count);
        }

        [Fact]
        public void DirtyFlagFollowsDelegateResults()
        {
            bool succeed = true;
            var item = new RegisterItemViewModel("Reg", 0x05, 0,
                (a, d) => succeed,
                (byte a, ref byte d) => { d = 0x42; return succeed; });

            // Writing the initial 0 succeeds and leaves the row clean; changing Data then marks it
            // dirty.
            item.WriteRegister();
            Assert.False(item.IsDirty);
            item.Data = 0x11;
            Assert.True(item.IsDirty);

            // While the delegates fail, neither a write nor a read clears the flag. The failed
            // read also leaves Data at 0x11, although the delegate set d to 0x42.
            succeed = false;
            item.WriteRegister();
            Assert.True(item.IsDirty);
            item.ReadRegister();
            Assert.True(item.IsDirty);
            Assert.Equal(0x11, item.Data);

            succeed = true;
            // A successful read takes the delegate's 0x42 into Data and clears IsDirty.
            item.ReadRegister();
            Assert.False(item.IsDirty);
            Assert.Equal(0x42, item.Data);
        }
    }
}
