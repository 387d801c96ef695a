/*
 * Holds scene component references assigned in the inspector and exposes them read-only.
 * CoreLoopStateMachine finds this object with FindObjectOfType, and MainMenuState calls through
 * it. A reference left unassigned reads as null.
 */
using UnityEngine;

public class SceneObjectsFinder : MonoBehaviour
{
    [SerializeField] private FloatingMenu _floatingMenu;
    [SerializeField] private RunPsycsTest _runPsycsTest;
    [SerializeField] private Connector _connector;
    [SerializeField] private ClientSideManager _clientSideManager;
    [SerializeField] private ItemBuyHelper _itemBuyHelper;


    public FloatingMenu FloatingMenu { get { return _floatingMenu; } }
    public RunPsycsTest RunPsycsTest { get { return _runPsycsTest; } }
    public Connector Connector { get { return _connector; } }
    public ClientSideManager ClientSideManager { get { return _clientSideManager; } }
    public ItemBuyHelper ItemBuyHelper { get { return _itemBuyHelper; } }

}
