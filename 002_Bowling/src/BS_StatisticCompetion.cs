/*
 * Competition statistics screen with two text columns; its OnOpen, OnClose and Back bodies are
 * empty.
 */
using UnityEngine;
using UnityEngine.UI;
public class BS_StatisticCompetion : MonoBehaviour, IBottomScreen
{
    public Text LeftColon, RigthColon;
    public void OnOpen(){}
    public void OnClose(){}
    public void Back()
    {
    }
}
