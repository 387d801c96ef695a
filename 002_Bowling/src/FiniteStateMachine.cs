using System;
using System.Collections.Generic;

/// <summary>
/// Holds states by type and runs one at a time: a switch raises StateWillChange, calls OnExit of
/// the current state and then OnEnter of the next. Asking for the current state again calls its
/// ReInit, unless force makes it exit and enter again.
/// </summary>
public class FiniteStateMachine<T>
{
    private readonly Dictionary<T, IState<T>> _states = new Dictionary<T, IState<T>>();

    protected T _currentStateType;
    protected IState<T> _currentState;

    public bool LogEnabled;

    public event Action<T, T> StateWillChange;

    public void AddState(T type, IState<T> state)
    {
        state.StateMachine = this;
        _states[type] = state;
    }

    /// <summary>
    /// Enters the state at once; no OnExit is called and StateWillChange is not raised.
    /// </summary>
    public void SetStartState(T type)
    {
        _currentStateType = type;
        _currentState = _states[type];
        if (LogEnabled)
            Logger.Global.LogInfo("{0}: start state {1}", GetType().Name, type);
        _currentState.OnEnter();
    }

    public virtual void SwitchState(T nextStateType, bool force = false)
    {
        IState<T> next = _states[nextStateType];
        if (next == _currentState && !force)
        {
            next.ReInit();
            return;
        }

        T prevStateType = _currentStateType;
        if (LogEnabled)
            Logger.Global.LogInfo("{0}: {1} -> {2}", GetType().Name, prevStateType, nextStateType);
        if (StateWillChange != null)
            StateWillChange(prevStateType, nextStateType);

        if (_currentState != null)
            _currentState.OnExit();
        _currentStateType = nextStateType;
        _currentState = next;
        next.OnEnter();
    }

    /// <summary>
    /// Hands the parameters to the next state (an IParametrizedState of TContext) before it is
    /// entered.
    /// </summary>
    public virtual void SwitchStateWithParameters<TContext>(T nextStateType, TContext parameters, bool force = false)
    {
        ((IParametrizedState<TContext>)_states[nextStateType]).SetParameters(parameters);
        SwitchState(nextStateType, force);
    }
}
