/*
 * Declares a generic enumerable repository with Register and Unregister for instances of T.
 */
using System.Collections;
using System.Collections.Generic;

public interface IRepositoryService<T> : IEnumerable, IEnumerable<T>
{
    void Register(T instance);

    void Unregister(T instance);
}
