// Stands in for Revit's API: transactions and failure handling. No undo is kept.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum TransactionStatus
    {
        Started,
        Committed,
        RolledBack,
    }

    public class Transaction : System.IDisposable
    {
        private FailureHandlingOptions options = new FailureHandlingOptions();

        public Transaction(Document document, string name)
        {
        }

        /// <summary>
        /// Each call here only returns a status. RollBack undoes nothing and Commit never runs the
        /// failures preprocessor, while Revit reverts changes on rollback and passes posted
        /// failures to the preprocessor on commit.
        /// </summary>
        public TransactionStatus Start() => TransactionStatus.Started;
        public TransactionStatus Commit() => TransactionStatus.Committed;
        public TransactionStatus RollBack() => TransactionStatus.RolledBack;
        public FailureHandlingOptions GetFailureHandlingOptions() => options;
        public void SetFailureHandlingOptions(FailureHandlingOptions failureOptions) => options = failureOptions;

        public void Dispose()
        {
        }
    }

    public class TransactionGroup : System.IDisposable
    {
        public TransactionGroup(Document document, string name)
        {
        }

        public TransactionStatus Start() => TransactionStatus.Started;
        public TransactionStatus Commit() => TransactionStatus.Committed;
        /// <summary>
        /// Nothing is merged here, while Revit folds the group's transactions into a single undo
        /// step.
        /// </summary>
        public TransactionStatus Assimilate() => TransactionStatus.Committed;
        public TransactionStatus RollBack() => TransactionStatus.RolledBack;

        public void Dispose()
        {
        }
    }

    /// <summary>No failures are posted in the stand-in, so the options are not read.</summary>
    public class FailureHandlingOptions
    {
        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor) => this;
        public FailureHandlingOptions SetClearAfterRollback(bool clear) => this;
    }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public enum FailureProcessingResult
    {
        Continue,
        ProceedWithRollBack,
    }

    public enum FailureSeverity
    {
        Warning,
        Error,
    }

    public class FailureDefinitionId
    {
        public FailureDefinitionId(System.Guid guid)
        {
            Guid = guid;
        }

        public System.Guid Guid { get; }
    }

    public class FailureMessageAccessor
    {
        private readonly FailureDefinitionId id;
        private readonly FailureSeverity severity;
        private readonly string description;

        /// <summary>A posted failure, as Revit hands it to a preprocessor.</summary>
        public FailureMessageAccessor(FailureDefinitionId id, FailureSeverity severity, string description)
        {
            this.id = id;
            this.severity = severity;
            this.description = description;
        }

        public FailureDefinitionId GetFailureDefinitionId() => id;
        public FailureSeverity GetSeverity() => severity;
        public string GetDescriptionText() => description;
    }

    public class FailuresAccessor
    {
        private readonly List<FailureMessageAccessor> messages;

        /// <summary>The failures of one commit.</summary>
        public FailuresAccessor(IEnumerable<FailureMessageAccessor> messages)
        {
            this.messages = messages.ToList();
        }

        /// <summary>A copy, so deleting a warning inside the loop is safe.</summary>
        public IList<FailureMessageAccessor> GetFailureMessages() => messages.ToList();

        public void DeleteWarning(FailureMessageAccessor failure) => messages.Remove(failure);
    }
}
