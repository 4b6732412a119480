using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Threading;
using mvvm_base.Commands;
using mvvm_base.ViewModels;

namespace register_access.ViewModels
{
    /// <summary>
    /// Holds the flat register list and splits it across a set of column lists; the view adds or
    /// removes columns as the width changes and this class reflows registers into them.
    /// </summary>
    public class ExpandableRegisterViewModel : GenericItemsViewModelBase
    {
        private RegisterItemCollection registers;
        private RegisterCollection registersCollection;
        private ICommand writeAllCommand;
        private ICommand readAllCommand;

        public delegate void ParentWidthHandler(object sender, double width);
        public event ParentWidthHandler ParentWidthEvent;

        public ExpandableRegisterViewModel()
        {
            ReadAllCommand = new DelegateCommand(ReadAllRegisters);
            WriteAllCommand = new DelegateCommand(WriteAllRegisters);
            registers = new RegisterItemCollection();
            registersCollection = new RegisterCollection();
            registers.SetDispatcher(MainDispatcher);
            registersCollection.SetDispatcher(MainDispatcher);
            MainDispatcherChanged += MyMainDispatcherChanged;
        }

        public void SetParentWidth(double width)
        {
            if (ParentWidthEvent != null)
                ParentWidthEvent.Invoke(this, width);
        }

        private void MyMainDispatcherChanged(object sender, EventArgs e)
        {
            registers.SetDispatcher(MainDispatcher);
            registersCollection.SetDispatcher(MainDispatcher);
        }

        public RegisterItemCollection Registers { get { return registers; } }
        public RegisterCollection RegistersCollection { get { return registersCollection; } }

        private enum FIND_GROUP_INDEX_DIRECTION
        {
            NEXT,
            PREV
        }

        /// <summary>
        /// Returns the first index, scanning from startIndex, whose group name differs from the one
        /// at startIndex. If none is found it returns the bound the loop stopped at: -1 for PREV
        /// and Count for NEXT.
        /// </summary>
        private int FindGroupIndex(int startIndex, FIND_GROUP_INDEX_DIRECTION direction)
        {
            string groupname = Registers[startIndex].GroupName;

            if (direction == FIND_GROUP_INDEX_DIRECTION.PREV)
            {
                for (--startIndex; startIndex >= 0; --startIndex)
                {
                    if (!Registers[startIndex].GroupName.Equals(groupname))
                        return startIndex;
                }
            }
            else if (direction == FIND_GROUP_INDEX_DIRECTION.NEXT)
            {
                for (++startIndex; startIndex < Registers.Count; ++startIndex)
                {
                    if (!Registers[startIndex].GroupName.Equals(groupname))
                        return startIndex;
                }
            }

            return startIndex;
        }

        // WriteAllCommand property 
        public ICommand WriteAllCommand {
            get { return writeAllCommand; }
            private set { writeAllCommand = value; }
        }
        // ReadAllCommand property 
        public ICommand ReadAllCommand {
            get { return readAllCommand; }
            private set { readAllCommand = value; }
        }

        /// <summary>
        /// Items whose name contains "SoftReset" are skipped so a bulk read never touches them; the
        /// same rule applies to write-all.
        /// </summary>
        public void ReadAllRegisters()
        {
            foreach (RegisterItemViewModel item in Registers)
            {
                if (!item.Name.Contains("SoftReset")) // skip soft reset register
                    item.ReadRegister();
            }
        }

        public void WriteAllRegisters()
        {
            foreach (RegisterItemViewModel item in Registers)
            {
                if (!item.Name.Contains("SoftReset")) // skip soft reset register
                    item.WriteRegister();
            }
        }

        public int NumberOfLists { get { return RegistersCollection.Count; } }

        /// <summary>
        /// Rebuilds every column from Registers in order. Each column starts with Count / columns
        /// items, and the split point moves so a group is not cut just after its first item. The
        /// last column takes what remains, so every register lands in exactly one column.
        /// </summary>
        public void ReAdjustRegisters()
        {
            if (NumberOfLists == 0)
                return;

            // determine how many registers there are, did fill into row before col
            int totalregisters = Registers.Count;
            // get number of columns
            int numcols = RegistersCollection.Count;
            // determine number of rows, can just do regular int division
            int numrows = totalregisters / numcols;

            List<RegisterItemViewModel> addlist;

            // n is the next index into Registers, shared across columns, so each register lands in
            // at most one column.
            int i, n = 0, k = 0;
            int ni = numrows;
            for (i = 0; i < numcols; ++i)
            {
                addlist = new List<RegisterItemViewModel>();
                RegistersCollection[i].Registers.SuspendCollectionChangeNotification();
                RegistersCollection[i].Registers.Clear();
                RegistersCollection[i].Registers.ResumeCollectionChangeNotification();

                // the last column takes the remainder of the division too
                if (i == numcols - 1)
                    ni = Registers.Count - n;
                // fill numregisters into the corresponding row
                for (k = 0; k < ni; ++k)
                {
                    addlist.Add(Registers[n]);
                    ++n;
                }
                // now check if we need to split contents in multiple rows
                if (n < Registers.Count)
                {
                    // to accommodate headers, check if groupname changed and adjust gui display based on distance from edges to changed groupname
                    if (n > 0)
                    {
                        // Same group on both sides of the split. If only one item of that group
                        // sits before the split, it is pushed to the next column so its header
                        // stays with the group.
                        if (Registers[n].GroupName.Equals(Registers[n - 1].GroupName))
                        {
                            // this case message is wrong or split again axis alignment would be off
                            if (n > 1 && Registers[n - 2].GroupName.Equals(Registers[n - 1].GroupName))
                            {
                                // Larger group: move the split to whichever group edge is nearer.
                                // On a tie neither branch runs and the split stays.
                                int nextitemindex = FindGroupIndex(n, FIND_GROUP_INDEX_DIRECTION.NEXT);
                                int previtemindex = FindGroupIndex(n, FIND_GROUP_INDEX_DIRECTION.PREV);

                                int distmoven = nextitemindex - n;
                                int distmovep = n - previtemindex;
                                // the closest will determine where the split would occur
                                if (distmoven > distmovep)
                                {
                                    // Drops the items after previtemindex from this column and
                                    // rewinds n to previtemindex + 1. For example, with n = 10 and
                                    // previtemindex = 6, three items (7..9) are removed and n
                                    // becomes 7.
                                    addlist.RemoveRange(addlist.Count - (n - 1 - previtemindex), n - 1 - previtemindex);
                                    n = previtemindex + 1;
                                    // robust check if we have more columns to fill
                                    if (numcols - i > 1)
                                        ni = (Registers.Count - n) / (numcols - i - 1);
                                }
                                else if (distmoven < distmovep)
                                {
                                    for (; n < nextitemindex; ++n)
                                    {
                                        addlist.Add(Registers[n]);                                        
                                    }
                                    // robust check if we have more columns to fill
                                    if (numcols - i > 1)
                                        ni = (Registers.Count - n) / (numcols - i - 1);
                                }
                            }
                            else
                            {
                                // we are almost out of room so we skip this register to the next set to allow header to be displayed
                                --n;
                                // robust check if we have more columns to fill
                                if (numcols - i > 1)
                                    ni = (Registers.Count - n) / (numcols - i - 1);
                                // remove last entry
                                addlist.RemoveAt(addlist.Count-1);
                            }
                        }
                    }

                }
                RegistersCollection[i].Registers.AddRange(addlist);

            }
        }

        /// <summary>
        /// Notifications are suspended across add, reflow and pruning so the view sees one change.
        /// Columns that end up empty after the reflow are removed, so the column count can drop
        /// below what was requested.
        /// </summary>
        public void AddList(int numAdd)
        {

            bool dorevise = false;
            RegistersCollection.SuspendCollectionChangeNotification();
            for (int i = 0; i < numAdd; ++i)
            {
                dorevise = true;
                RegistersCollection.Add(new RegisterViewModel());
            }
            if (dorevise)
            {
                ReAdjustRegisters();
            }

            // remove empty rows/lists
            for (int i = 0; i < RegistersCollection.Count; ++i)
            {
                if (RegistersCollection[i].Registers.Count == 0)
                {
                    RegistersCollection.RemoveAt(i);
                    i--; // minus one since we are removing from the collection & changing count
                }
            }

            RegistersCollection.ResumeCollectionChangeNotification();
        }

        /// <summary>
        /// Always keeps at least one column; the reflow only runs if something was removed. Unlike
        /// AddList, removal is not wrapped in suspended notifications.
        /// </summary>
        public void RemoveList(int numRemove)
        {
            bool dorevise = false;
            for (int i = 0; i < numRemove; ++i)
            {
                if (NumberOfLists <= 1)
                    break;
                dorevise = true;
                RegistersCollection.RemoveAt(NumberOfLists-1);
            }
            if (dorevise)
            {
                ReAdjustRegisters();
            }
        }

        public void ClearList()
        {
            if (RegistersCollection != null)
            {
                RegistersCollection.Clear();
            }
        }

        /// <summary>
        /// Ensures at least one column exists, reflows, and then forces a refresh. AddList already
        /// reflows when it adds a column.
        /// </summary>
        public void UpdateChanges()
        {
            if (NumberOfLists == 0)
                AddList(1);
            else
                ReAdjustRegisters();

            ForceCollectionChange(RegistersCollection);
        }

        public void ForceCollectionChange(Object source)
        {
            RegistersCollection.ForceCollectionChangeNotification();
        }
    }
}
