/*
 * Declares a generic observable and observer pair: subscribing returns an IDisposable, and
 * observers get next, error and completion calls.
 */
namespace WelbeTec.DesignPattern
{
    using System;

    public interface IObservable<T>
    {
        IDisposable Subscribe(IObserver<T> observer);
    }

    public interface IObserver<T>
    {
        void OnCompleted();
        void OnError(Exception error);
        void OnNext(T oValue);
    }
}
