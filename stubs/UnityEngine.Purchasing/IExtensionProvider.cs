// Stand-in for Unity IAP's store extension interfaces (the store is an outside service).
using System;

namespace UnityEngine.Purchasing;

public interface IStoreExtension
{
}

public interface IExtensionProvider
{
    T GetExtension<T>() where T : IStoreExtension;
}

public interface IAppleExtensions : IStoreExtension
{
    void RestoreTransactions(Action<bool> callback);
}
