/*
 * Service contract for saving games and reading save descriptors. It lists descriptors, finds the
 * most recent one, extracts one from a file, and saves through a returned enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Cyrotor.Unity.Framework;

public
interface IGameSerializationService : IService
{
    event EventHandler<GameSavingEventArgs> GameSaving;

    GameSaveDescriptor GameSaveDescriptor
    {
        get;
        set;
    }

    IEnumerable<GameSaveDescriptor> GetListOfGameSaveDescritors(bool withAutoSave = true);

    GameSaveDescriptor GetMostRecentGameSaveDescritor();

    int ProcessIncremental(string path, string fileNameWithoutExtension);

    IEnumerator SaveGameAsync(string title, string outputFilePath, GameSaveOptions gameSaveOptions = GameSaveOptions.None);

    /// <summary>
    /// makeCurrent defaults to true when it is omitted.
    /// </summary>
    bool TryExtractGameSaveDescriptorFromFile(string outputFilePath, out GameSaveDescriptor gameSaveDescriptor, bool makeCurrent = true);
}
