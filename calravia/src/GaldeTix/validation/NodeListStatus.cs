/*
 * Collects validation results for a set of nodes and answers whether any of them carries errors or
 * warnings. Callers add one NodeStatus per node through AddNodeStatus and later query the whole
 * set. Each query walks the list again and reads each node's Errors or Warnings property, which
 * builds a new list on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace calravia.GaldeTix.validation
{
    public class NodeListStatus
    {
        private List<NodeStatus> _nodes = new List<NodeStatus>();

        public List<NodeStatus> NodesStatus
        {
            get { return _nodes; }
        }

        /// <summary>
        /// IndexOf uses NodeStatus equality, which is reference equality here. So passing the same
        /// instance again keeps its position, and a different instance with the same Key is
        /// appended as a second entry.
        /// </summary>
        public void AddNodeStatus(NodeStatus node)
        {
            var index = _nodes.IndexOf(node);
            if (index != -1)
            {
                _nodes[index] = node;
            }
            else
            {
                _nodes.Add(node);
            }
        }

        public bool HasNoErrorOrWarnings()
        {
            return !HasWarnings() && !HasErrors();
        }


        /// <summary>
        /// Returns false for an empty list. Otherwise it is true as soon as any node's Errors list
        /// is non-empty.
        /// </summary>
        public bool HasErrors()
        {
            bool ret;
            try
            {

                ret = _nodes.Where(n => n.Errors.Count > 0).Count() > 0;
            }
            catch (Exception ex)
            {
                throw;
            }
            return ret;
            
        }

        public bool HasWarnings()
        {
            bool ret;
            try
            {
                ret = _nodes.Where(n => n.Warnings.Count > 0).Count() > 0;
            }
            catch (Exception ex)
            {
                throw;
            }
            return ret;
        }



        /// <summary>
        /// Returns a new list, so adding to or removing from the result leaves the stored nodes
        /// unchanged.
        /// </summary>
        public List<NodeStatus> GetNodesWithErrors()
        {
            var q = from n in _nodes where n.Errors.Count > 0 select n;
            return q.ToList();
        }

        public List<NodeStatus> GetNodesWithWarnings()
        {
            var q = from n in _nodes where n.Warnings.Count > 0 select n;
            return q.ToList();
        }


    }
}
