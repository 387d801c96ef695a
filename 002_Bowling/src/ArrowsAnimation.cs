/*
 * While enabled, a coroutine steps every 0.1 seconds from the last child down, switching children
 * on in one pass and off in the next; disabling stops it and hides every child.
 */
using System.Collections;
using UnityEngine;

public class ArrowsAnimation : MonoBehaviour
{
private int i;
private Coroutine routine;
public void OnEnable()
{
this.i = base.transform.childCount - 1;
this.routine = base.StartCoroutine(this.animation());
}

public IEnumerator animation()
{
int l = this.i;
bool enable = true;
while (true)
{
if (enable)
{
this.transform.GetChild(l).gameObject.SetActive(true);
}
else
{
this.transform.GetChild(l).gameObject.SetActive(false);
}
l--;
// Wraps before index 0 is used, so child 0 is never changed by the sweep.
if (l == 0)
{
l = this.i;
}
if (l == this.i)
{
// At each wrap the mode flips from the last child's state, so after a pass that switched children
// on, the next pass switches them off.
enable = !this.transform.GetChild(l).gameObject.activeSelf;
}
yield return new WaitForSeconds(0.1f);
}
}


private void OnDisable()
{
if (this.routine != null)
{
base.StopCoroutine(this.routine);
this.routine = null;
}
for (int j = 0; j < base.transform.childCount; j++)
{
base.transform.GetChild(j).gameObject.SetActive(false);
}
}
}
