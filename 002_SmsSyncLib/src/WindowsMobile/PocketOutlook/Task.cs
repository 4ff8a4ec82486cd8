using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// Represents a Pocket Outlook task item.
    /// </summary>
    public sealed class Task : PimItem
    {
        internal ITask task;

        /// <summary>
        /// Wraps an existing COM task and owns the reference from then on. The base constructor
        /// marks it new, so each Update re-reads the id after saving.
        /// </summary>
        internal Task(ITask pITask)
            : base(Utilities.PoomStore.Tasks)
        {
            this.isAdded = true;
            this.task = pITask;
        }

        internal override void ClearRecurrencePattern()
        {
            task.ClearRecurrencePattern();
        }

        /// <summary>
        /// Permanently removes the task from the store and releases the resources used by the object.
        /// </summary>
        public override void Delete()
        {
            // Delete comes before Dispose, which releases and clears the COM reference.
            task.Delete();
            Dispose();
        }

        internal override void Display()
        {
            task.Display();
        }

        protected override void Dispose(bool disposing)
        {
            if (this.task != null)
            {
                Marshal.ReleaseComObject(this.task);
                this.task = null;
            }
            base.Dispose(disposing);
        }

        internal override void GetItem()
        {
            item = (IItem)task;
        }

        internal override int GetOid()
        {
            int oid;
            task.get_Oid(out oid);
            return oid;
        }

        /// <summary>
        /// Moves a recurring task on to its next occurrence (TaskRecurrence.Skip).
        /// </summary>
        internal void SkipRecurrence()
        {
            task.SkipRecurrence();
        }

        /// <summary>
        /// Saves changes to the task.
        /// </summary>
        public override void Update()
        {
            if (this.isAdded)
            {
                task.Save();
                // The store assigns the id on the first save.
                if (this.isNew) this.id = new ItemId(GetOid());
            }
            base.Update();
        }
    }
}
