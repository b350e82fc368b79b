using Zenvavan.Operation.Utility;

namespace Zenvavan.Operation
{
    public interface IOperation
    {
        Status Set();
    }

    public interface IOperation<T>
    {
        Status Set(out T param);
    }
}
