using System;

namespace Zenvavan.Operation
{
    /// <summary>
    /// Runs each operation at once, in the order the calls are chained.
    /// </summary>
    public interface IOperator
    {
        IOperator RunOperation(IOperation operation);

        IOperator RunOperation<T>(IOperation<T> operation, out T param);

        IOperator RunOperation(Action<IOperator> action);
    }

    public class Operator : IOperator, IDisposable
    {
        public IOperator RunOperation(IOperation operation)
        {
            operation.Set();
            return this;
        }

        public IOperator RunOperation<T>(IOperation<T> operation, out T param)
        {
            operation.Set(out param);
            return this;
        }

        public IOperator RunOperation(Action<IOperator> action)
        {
            action(this);
            return this;
        }

        public void Dispose()
        {
        }
    }
}
