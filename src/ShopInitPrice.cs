using UnityEngine;
using UnityEngine.UI;

public class ShopInitPrice : MonoBehaviour
{
    [SerializeField]
    private Text pack1Txt;
    [SerializeField]
    private Text pack2Txt;
    [SerializeField]
    private Text pack3Txt;
    [SerializeField]
    private Text pack4Txt;
    // Start is called before the first frame update
    private void Start()
    {
        // Fills the four pack price labels once, at Start, from the IAP manager's metadata, looked
        // up by each package id. If the metadata is still null at that moment, the labels keep
        // their existing text and are not refreshed later.
        if (MyIAPManager.instance.ListIAPMetadata != null)
        {
            pack1Txt.text = MyIAPManager.instance.ListIAPMetadata[MyIAPManager.instance.idPackage1];
            pack2Txt.text = MyIAPManager.instance.ListIAPMetadata[MyIAPManager.instance.idPackage2];
            pack3Txt.text = MyIAPManager.instance.ListIAPMetadata[MyIAPManager.instance.idPackage3];
            pack4Txt.text = MyIAPManager.instance.ListIAPMetadata[MyIAPManager.instance.idPackage4];
        }
    }
}
