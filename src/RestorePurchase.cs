using UnityEngine;

/// <summary>
/// Button handler; forwards restore requests to the shared IAPManager instance.
/// </summary>
public class RestorePurchase : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Restore()      //restore the item user bought
    {
        // IAPManager does the store restore; this class keeps no purchase state.
        IAPManager.GetInstance().RestorePurchases();
    }
}
