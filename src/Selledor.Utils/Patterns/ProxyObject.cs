/*
 * Holds a replaceable reference to a target of type T, read and reassigned through Target.
 */
namespace Selledor.Utils.Patterns
{
    public class ProxyObject<T>
    {

        private T target;


        public ProxyObject(T target)
        {
            this.target = target;
        }


        public T Target
        {
            get { return this.target; }
            set { this.target = value; }
        }
    }
}
