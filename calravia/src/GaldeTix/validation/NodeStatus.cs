/*
 * Holds every status item of one keyed node in a single private list and exposes typed views of
 * it. Items enter only through the Add methods, which all go through AddStatus. Each view property
 * filters that list by runtime type and returns a fresh copy, so editing a returned list does not
 * change the node. ResetAll and ResetDependent clear all items or only the dependent ones.
 * ItemHasError and ItemHasWarning look up the first item whose SourceKey matches a numeric id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace calravia.GaldeTix.validation
{
    public class NodeStatus
    {
        private string _key;
        /// <summary>
        /// This is the only store of items; every typed property below is derived from it.
        /// </summary>
        private readonly List<ItemStatus> _status = new List<ItemStatus>();

        public NodeStatus()
        {
        }

        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        /// <summary>
        /// The parameterless constructor leaves Key null, and ToString then prints it as empty
        /// text.
        /// </summary>
        public NodeStatus(string key)
        {
            this.Key = key;
        }

        #region Error
        public List<Error> Errors
        {
            // The `is` test runs before the `as` cast, so the result never holds null entries.
            // Which items appear here depends on the ItemStatus type hierarchy, not on which Add
            // method was called.
            get { return _status.Where(n => n is Error).Select(n => n as Error).ToList(); }
        }

        public List<ErrorInternal> ErrorsInternal
        {
            get { return _status.Where(n => n is ErrorInternal).Select(n => n as ErrorInternal).ToList(); }
        }

        public List<ErrorDependent> ErrorsDependent
        {
            get { return _status.Where(n => n is ErrorDependent).Select(n => n as ErrorDependent).ToList(); }
        }
        #endregion

        #region Warning
        public List<Warning> Warnings
        {
            get { return _status.Where(n => n is Warning).Select(n => n as Warning).ToList(); }
        }
        public List<WarningInternal> WarningsInternal
        {
            get { return _status.Where(n => n is WarningInternal).Select(n => n as WarningInternal).ToList(); }
        }
        public List<WarningDependent> WarningsDependent
	    {
            get { return _status.Where(n => n is WarningDependent).Select(n => n as WarningDependent).ToList(); }
	    }
        #endregion Warning

        #region Info
        public List<Info> Infos
        {
            get { return _status.Where(n => n is Info).Select(n => n as Info).ToList(); }
        } 
        #endregion

        /// <summary>
        /// An item equal to s under ItemStatus equality is overwritten in place, keeping its
        /// position; otherwise s is appended. This stops repeated validation runs from piling up
        /// equal items.
        /// </summary>
        private void AddStatus(ItemStatus s)
        {
            int index = _status.IndexOf(s);
            if (index != -1)
            {
                _status[index] = s;
            }
            else
            {
                _status.Add(s);
            }
        }
        public void AddErrorInternal(string key, string msg)
        {
            AddStatus(new ErrorInternal(key, msg));
        }
        public void AddErrorDependent(string key, string msg)
        {
            AddStatus(new ErrorDependent(key, msg));
        }
        public void AddWarningInternal(string key, string msg)
        {
            AddStatus(new WarningInternal(key, msg));
        }
        public void AddWarningDependent(string key, string msg)
        {
            AddStatus(new WarningDependent(key, msg));
        }
        public void AddInfo(string key, string msg)
        {
            AddStatus(new Info(key, msg));
        }

        public void ResetAll()
        {
            this._status.Clear();
        }

        /// <summary>
        /// Internal errors, internal warnings and infos survive. Only items of type ErrorDependent
        /// or WarningDependent are removed, so dependent checks can be re-run without redoing
        /// internal ones.
        /// </summary>
        public void ResetDependent()
        {
            this._status.RemoveAll(item => item is ErrorDependent || item is WarningDependent);
        }

        /// <summary>
        /// Each count rebuilds a filtered list. With Key "n1", two errors, no warnings and one
        /// info, the result is "n1:E=2,W=0,I=1".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}:E={1},W={2},I={3}", Key, Errors.Count, Warnings.Count, Infos.Count);
        }

        /// <summary>
        /// The id is compared as text. For example, id 42 matches only a SourceKey of exactly "42".
        /// When several errors match, the message of the earliest in the list is returned. With no
        /// match, msg is an empty string and the result is false.
        /// </summary>
        public bool ItemHasError(int id, out string msg)
        {
            msg = string.Empty;
            var err = (from item in this._status
                       where item is Error && item.SourceKey == id.ToString()
                       select item as Error).ToList();

            if (err.Count > 0)
            {
                msg = err[0].Msg;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// This follows the same matching rule as ItemHasError but over items of type Warning.
        /// </summary>
        public bool ItemHasWarning(int id, out string msg)
        {
            msg = string.Empty;
            var warnings = (from item in this._status
                            where item is Warning && item.SourceKey == id.ToString()
                            select item as Warning).ToList();

            if (warnings.Count > 0)
            {
                msg = warnings[0].Msg;
                return true;
            }
            else return false;
        }

    }
}
