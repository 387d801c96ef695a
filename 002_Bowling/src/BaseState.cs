/// <summary>
/// Base for states driven by a FiniteStateMachine: it stores the context given at construction for
/// subclasses and exposes the owning machine through a settable property; every lifecycle hook is
/// empty until overridden.
/// </summary>
public class BaseState<TContext, TType> : IState<TType>
{
    protected TContext _context;
    private FiniteStateMachine<TType> _stateMachine;


    public BaseState(TContext context)
    {
        _context = context;
    }

    public virtual void ReInit() { }

    public virtual void OnEnter() { }

    public virtual void Execute(float deltaTime = 0.0f) { }

    public virtual void OnExit() { }

    public FiniteStateMachine<TType> StateMachine
    {
        get
        {
            return _stateMachine;
        }
        set
        {
            _stateMachine = value;
        }
    }
}
