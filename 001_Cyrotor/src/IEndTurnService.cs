/*
 * Service contract that gates and performs the end of a turn. Callers register validators,
 * CanEndTurn and TryToEndTurn query or attempt it, and events report requests, validation, timer
 * changes and client state changes.
 */
using System;
using Cyrotor.Unity.Framework;

public
interface IEndTurnService : IService
{
    event EventHandler EndTurnValidated;

    event EventHandler EndTurnRequested;

    event EventHandler<EndTurnTimeChangedEventArgs> EndTurnTimeChanged;

    event EventHandler<GameClientStateChangeEventArgs> GameClientStateChange;

    int Turn { get; }

    double EndTurnTime { get; }

    double EndTurnDuration { get; }

    bool CanEndTurn();

    void RegisterCanExecuteValidator(Func<bool> canExecuteValidator);

    /// <summary>
    /// End-turn validators take a bool and return a bool, unlike the parameterless can-execute
    /// validators.
    /// </summary>
    void RegisterValidator(Func<bool, bool> endTurnValidator);

    bool TryToEndTurn();

    void UnregisterCanExecuteValidator(Func<bool> canExecuteValidator);

    void UnregisterValidator(Func<bool, bool> endTurnValidator);

    void ChangeEndTurnTime(double endTurnTime, double endTurnTimerDuration);
}
