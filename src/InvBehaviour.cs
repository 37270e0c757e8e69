using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Test inventory screen: fills a grid with up to 40 nodes, each opening a two-button confirm menu
/// when clicked.
/// </summary>
public class InvBehaviour : MonoBehaviour
{
    public RectTransform newPrefab;
    public RectTransform newGrid;
    private int nodeCount;
    private RectTransform confirmMenu;
    private PlayerManager playerManager;
    private bool subOpen;
    public RectTransform prefab;
    public RectTransform grid;
    public RectTransform yesnomenu;
    // Start is called before the first frame update
    void Start()
    {
        playerManager = PlayerManager.instance;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void newPlus()
    {
        Instantiate(newPrefab, newGrid);
    }


    /// <summary>
    /// Caps the grid at 40 children; nodeCount follows only the nodes added and removed here.
    /// </summary>
    public void plusOne()
    {
        if (grid.childCount < 40)
        {
            RectTransform node = Instantiate(prefab, grid);
            node.GetComponent<Button>().onClick.AddListener(() => OnNodeClick(node));
            nodeCount++;
        }
           
    }

    public void minusOne()
    {
        if(grid.childCount > 0)
        {
            // Removes the oldest node first, since child 0 is the earliest instantiated. That may be
            // the open confirm menu, which then no longer blocks a new one.
            if (grid.GetChild(0) == confirmMenu)
            {
                subOpen = false;
            }
            Destroy(grid.GetChild(0).gameObject);
            nodeCount--;
        }
           
    }


    /// <summary>
    /// Only one confirm menu may be open at once; subOpen blocks a second until closeSub, or minusOne
    /// taking the menu, clears it.
    /// </summary>
    public void OnNodeClick(RectTransform node)
    {
       if(subOpen == false)
       {
            confirmMenu = Instantiate(yesnomenu, grid);
            Button no = confirmMenu.GetChild(0).GetComponent<Button>();
            Button yes = confirmMenu.GetChild(1).GetComponent<Button>();
            no.onClick.AddListener(closeSub);
            yes.onClick.AddListener(() => discardNode(node));
            subOpen = true;

       }
         
           
    }

    /// <summary>
    /// Clears the flag before destroying the menu so the next click can open a fresh one.
    /// </summary>
    private void closeSub()
    {

       subOpen = false;
        Destroy(confirmMenu.gameObject);
    }

    private void discardNode(RectTransform node)
    {
        Destroy(node.gameObject);
        closeSub();

       
    }

    /// <summary>
    /// Keyed nodes tie the UI entry to a PlayerManager inventory key; beyond 40 children the
    /// request is silently dropped.
    /// </summary>
    public void instantiateNode(int key)
    {
        if (grid.childCount < 40)
        {
            RectTransform node = Instantiate(prefab, grid);
            node.GetComponent<NodeScript>().key = key;
            node.GetComponent<Button>().onClick.AddListener(() => OnKeyedNodeClick(node));
        }
    }

    /// <summary>
    /// Like OnNodeClick, opens no second menu while one is open.
    /// </summary>
    public void OnKeyedNodeClick(RectTransform node)
    {
        if (subOpen == true)
        {
            return;
        }

        int key = node.GetComponent<NodeScript>().key;
        confirmMenu = Instantiate(yesnomenu, grid);
        // Button order is swapped relative to OnNodeClick: child 1 discards, child 0 equips.
        Button no = confirmMenu.GetChild(1).GetComponent<Button>();
        Button yes = confirmMenu.GetChild(0).GetComponent<Button>();
        no.onClick.AddListener(() => discardNode(node, key));
        yes.onClick.AddListener(() => equipNode(node, key));
        subOpen = true;
    }

    public void discardNode(RectTransform node, int key)
    {
        playerManager.deleteFromInventory(key);
        Destroy(node.gameObject);
        closeSub();
    }

    /// <summary>
    /// Equipping removes the node from the inventory too, so the item lives only in the equipment
    /// slot afterwards; a refused item keeps its node.
    /// </summary>
    public void equipNode( RectTransform node, int key)
    {
        if (playerManager.setEquipment(key))
        {
            discardNode(node, key);
        }
        closeSub();
    }
}
