/*
 * Edit-mode component holding two data references and a generic helper that fills a ref array with
 * a new element-by-element copy of another array.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DuplicateArrays : MonoBehaviour
{
    public RunPsycsTest dataObj;
    public InventaryData data;

    void OnEnable()
    {
    }

    void copyArray<T>(T[] arr, ref T[] arr1)
    {
        arr1 = new T[arr.Length];
        for (int i = 0; i < arr.Length; i++)
        {
            arr1[i] = arr[i];
        }
    }
}
