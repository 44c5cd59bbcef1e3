/*
 * Plain data holder for one queue worker: sample and table identifiers, a free-form status text,
 * and flags saying which controls are enabled.
 */
namespace CoreMain
{
    public class QueueWorkerStatus
    {
        public int UniqueSampleID { get; set; }

        public int UniqueTableID { get; set; }

        public string Status { get; set; }

        /// <summary>
        /// Each flag is set independently; nothing here ties them to Status or to one another.
        /// </summary>
        public bool IsStartButtonEnabled { get; set; }

        public bool IsStopButtonEnabled { get; set; }

        public bool IsPauseButtonEnabled { get; set; }

        public bool IsAbortButtonEnabled { get; set; }

        public bool IsDirectControlEnabled { get; set; }
    }
}
