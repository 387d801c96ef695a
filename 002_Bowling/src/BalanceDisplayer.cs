using UnityEngine;
using UnityEngine.UI;
using Managers;
#if UNITY_EDITOR
using UnityEditor;
#endif
using System.Globalization;

public class BalanceDisplayer : MonoBehaviour{
	public GameObject shining;
	public int currentbalance;
	public int count = -1;
    private void updateCurrency(bool onEnable = false)
    {
        NumberFormatInfo numberFormatInfo = new NumberFormatInfo() { NumberGroupSeparator = " " };
        if (gameObject.GetComponent<Text>() != null)
        {
            gameObject.GetComponent<Text>().text =PlayerManager.getCoins().ToString("#,0", numberFormatInfo);
        }
        
        }
    private void updateCurrency() {
        NumberFormatInfo numberFormatInfo = new NumberFormatInfo() { NumberGroupSeparator = " " };
       if (gameObject.GetComponent<Text>() != null)
       {
           gameObject.GetComponent<Text>().text =PlayerManager.getCoins().ToString("#,0", numberFormatInfo);
       }
       count = -1;
       if(currentbalance<Managers.PlayerManager.getCoins()){
        if(currentbalance >-1){
           InvokeRepeating("ShowHide",0f,0.3f);
        }
        currentbalance =Managers.PlayerManager.getCoins();
       }
   }

public void ShowHide(){
    if(count==-1)
    shining.SetActive(false);
    if(shining.activeSelf)
    shining.SetActive(false);
else
shining.SetActive(true);
    count++;
    if(count>2){
        count= -1;
        CancelInvoke("ShowHide");
    }
}

    public void OnEnable()
    {
        updateCurrency(true);
        ClientSideManager.currencyBalanceChange += updateCurrency;
    }
    public void OnDisable()
    {
        ClientSideManager.currencyBalanceChange -= updateCurrency;
    }
}
public class BalanceDisplayerTwo : MonoBehaviour{
	public GameObject shining;
	public int count = -1;
	public int currentbalance = -1;
    private void updateCurrency(bool onEnable = false)
    {
        NumberFormatInfo numberFormatInfo = new NumberFormatInfo() { NumberGroupSeparator = " " };
        if (gameObject.GetComponent<Text>() != null)
        {
            gameObject.GetComponent<Text>().text =PlayerManager.getChips().ToString("#,0", numberFormatInfo);
        }
        
        }
    private void updateCurrency() {
        NumberFormatInfo numberFormatInfo = new NumberFormatInfo() { NumberGroupSeparator = " " };
       if (gameObject.GetComponent<Text>() != null)
       {
           gameObject.GetComponent<Text>().text =PlayerManager.getChips().ToString("#,0", numberFormatInfo);
       }
       count = -1;
       if(currentbalance < Managers.PlayerManager.getChips()){
        if(currentbalance >-1){
           InvokeRepeating("ShowHide",0f,0.3f);
        }
        currentbalance =Managers.PlayerManager.getChips();
       }     
   }

public void ShowHide(){
    if(count==-1)
    shining.SetActive(false);
    if(shining.activeSelf)
    shining.SetActive(false);
else
shining.SetActive(true);
    count++;
    if(count>2){
        count= -1;
        CancelInvoke("ShowHide");
    }
}

    public void OnEnable()
    {
        updateCurrency(true);
        ClientSideManager.currencyBalanceChange += updateCurrency;
    }
    public void OnDisable()
    {
        ClientSideManager.currencyBalanceChange -= updateCurrency;
    }
}
