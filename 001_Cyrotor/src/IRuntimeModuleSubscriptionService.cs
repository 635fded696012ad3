/*
 * Declares module subscription management keyed by ulong published file IDs. It offers subscribe,
 * unsubscribe, installed, subscribed and downloading checks, a read-only download list and a
 * progress event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Cyrotor.Unity.Framework;

public interface IRuntimeModuleSubscriptionService : IService
{
    event EventHandler<ItemDownloadProgressEventArgs> ItemDownloadProgress;
        
    ReadOnlyCollection<ulong> Downloads { get; }
    
    /// <summary>
    /// Classifies a list of module IDs into a configuration state and reports the missing ones in
    /// two arrays, workshop and non-workshop.
    /// </summary>
    RuntimeModuleConfigurationState GetRuntimeModuleListState(IEnumerable<string> runtimeModuleIds, out string[] missingWorkshopItems, out string[] missingNonWorkshopItems);

    bool IsInstalled(ulong publishedFileId);

    bool IsSubscribed(ulong publishedFileId);

    bool IsDownloading(ulong publishedFileId);

    void Subscribe(ulong publishedFileId);

    void Unsubscribe(ulong publishedFileId);
}
