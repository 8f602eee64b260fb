/*
 * Groups modeler check messages by message ID and converts them to and from the core inspection
 * result. Wrap converts each core message's type, ID and entities, then files the message by ID
 * through AddIssue. UnWrap converts every stored message back and adds it to a new core result.
 * All state lives in the _errors dictionary. Issues, IssueEntities and IssueTypes rebuild new sets
 * from it on every read, and the query methods filter those sets.
 */
namespace OblaLio.Api.V251.Unsupported
{
    using Modeler;
    using System;

    [Serializable]
    public class InspectResult
    {
        /// <summary>
        /// The dictionary starts empty, so a fresh instance reports zero issues and zero issue
        /// types.
        /// </summary>
        internal InspectResult()
        {
            this._errors = new System.Collections.Generic.Dictionary<CheckMessage.CheckMessageID, System.Collections.Generic.List<Modeler.CheckMessage>>();
        }

        /// <summary>
        /// Walks Issues and converts each message's entities with Topology.Unwrap and its type and
        /// ID with CheckMessageTypeHelper.GetInternal.
        /// </summary>
        internal static OblaLio.InspectResult UnWrap(InspectResult result)
        {
            OblaLio.InspectResult inspectResult = new OblaLio.InspectResult();
            foreach (CheckMessage issue in result.Issues)
            {
                OblaLio.CheckMessage message = new OblaLio.CheckMessage(Topology.Unwrap("entities", issue.ModelerEntities), CheckMessageTypeHelper.GetInternal(issue.Type), CheckMessageTypeHelper.GetInternal(issue.MessageId), issue.ModelerMessage);
                inspectResult.AddIssue(message);
            }
            return inspectResult;
        }

        /// <summary>
        /// Each converted message goes through AddIssue, so the result is grouped by message ID in
        /// arrival order.
        /// </summary>
        internal static InspectResult Wrap(OblaLio.InspectResult scresult)
        {
            InspectResult result = new InspectResult();
            foreach (OblaLio.CheckMessage issue in scresult.Issues)
            {
                CheckMessage message = new CheckMessage(CheckMessageTypeHelper.GetExternal(issue.MessageType), CheckMessageTypeHelper.GetExternal(issue.MessageID), Topology.Wrap(issue.ModelerEntities), issue.ModelerMessage, issue.ScalarValue);
                result.AddIssue(message);
            }
            return result;
        }

        /// <summary>
        /// Creates the list for an ID on first use, then appends to it. Two messages with the same
        /// ID end up under one key, in a two-item list.
        /// </summary>
        private void AddIssue(CheckMessage msg)
        {
            if (!this._errors.ContainsKey(msg.MessageId))
            {
                this._errors[msg.MessageId] = new System.Collections.Generic.List<CheckMessage>();
            }
            this._errors[msg.MessageId].Add(msg);
        }

        /// <summary>
        /// Filters the full Issues set by message ID and returns an empty set when nothing matches.
        /// </summary>
        public System.Collections.Generic.ICollection<Modeler.CheckMessage> GetIssueEntitiesFor(CheckMessage.CheckMessageID issueType)
        {
            OblaLio.Collections.Set<CheckMessage> set = new OblaLio.Collections.Set<CheckMessage>();
            foreach (CheckMessage issue in this.Issues)
            {
                if (issue.MessageId == issueType)
                {
                    set.Add(issue);
                }
            }
            return set;
        }

        public System.Collections.Generic.ICollection<Modeler.CheckMessage> GetIssuesFor(Topology entity)
        {
            OblaLio.Collections.Set<CheckMessage> set = new OblaLio.Collections.Set<CheckMessage>();
            foreach (CheckMessage issue in this.Issues)
            {
                // The Count test skips messages that carry no entities before Contains is tried.
                if (issue.ModelerEntities.Count > 0 && issue.ModelerEntities.Contains(entity))
                {
                    set.Add(issue);
                }
            }
            return set;
        }

        /// <summary>
        /// ContainsKey guards the indexer, which would throw KeyNotFoundException for an ID never
        /// added. An unknown ID therefore yields an empty set.
        /// </summary>
        public System.Collections.Generic.ICollection<Modeler.CheckMessage> IssuesOfType(Modeler.CheckMessage.CheckMessageID issueType)
        {
            OblaLio.Collections.Set<CheckMessage> collection = new OblaLio.Collections.Set<CheckMessage>();
            if (this._errors.ContainsKey(issueType))
            {
                collection.AddRange(this._errors[issueType]);
            }
            return collection;
        }

        /// <summary>
        /// Each count rebuilds its own set, so building this string makes several passes over the
        /// stored messages.
        /// </summary>
        public override string ToString()
        {
            return string.Format("InspectResult : Number of Issues: {0} , Number of Entities {1}, Number of Issue types: {2}", this.Issues != null ? this.Issues.Count.ToString() : "none", this.IssueEntities.Count, this.IssueTypes.Count);
        }

        /// <summary>
        /// Maps each message ID to the messages filed under it, in the order they were added. It is
        /// readonly, so the dictionary itself is never replaced.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<CheckMessage.CheckMessageID, System.Collections.Generic.List<Modeler.CheckMessage>> _errors;

        /// <summary>
        /// Concatenates every per-ID list into a new set on each read, so edits to the returned
        /// collection do not reach _errors.
        /// </summary>
        public System.Collections.Generic.ICollection<Modeler.CheckMessage> Issues
        {
            get
            {
                OblaLio.Collections.Set<CheckMessage> collection = new OblaLio.Collections.Set<CheckMessage>();
                foreach (System.Collections.Generic.KeyValuePair<CheckMessage.CheckMessageID, System.Collections.Generic.List<CheckMessage>> pair in this._errors)
                {
                    collection.AddRange(pair.Value);
                }
                return collection;
            }
        }

        public System.Collections.Generic.ICollection<Modeler.Topology> IssueEntities
        {
            get
            {
                OblaLio.Collections.Set<Topology> set = new OblaLio.Collections.Set<Topology>();
                foreach (CheckMessage issue in this.Issues)
                {
                    if (issue.ModelerEntities.Count > 0)
                    {
                        // Takes a single entity per message through GetFirstMember, so a message
                        // naming three entities adds only one. The Set drops entities repeated
                        // across messages.
                        set.Add(OblaLio.Collections.CollectionHelper.GetFirstMember<Topology>(issue.ModelerEntities));
                    }
                }
                return set;
            }
        }

        /// <summary>
        /// Holds one entry per key in _errors, which means one for each distinct ID that has at
        /// least one message.
        /// </summary>
        public System.Collections.Generic.ICollection<CheckMessage.CheckMessageID> IssueTypes
        {
            get
            {
                OblaLio.Collections.Set<CheckMessage.CheckMessageID> set = new OblaLio.Collections.Set<CheckMessage.CheckMessageID>();
                foreach (System.Collections.Generic.KeyValuePair<CheckMessage.CheckMessageID, System.Collections.Generic.List<CheckMessage>> pair in this._errors)
                {
                    set.Add(pair.Key);
                }
                return set;
            }
        }
    }
}
