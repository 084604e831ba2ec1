/*
 * Declares a state interface whose Handle method receives the Context it acts on.
 */
namespace WelbeTec.DesignPattern
{
    public interface IState
    {
        void Handle(Context context);
    }
}
