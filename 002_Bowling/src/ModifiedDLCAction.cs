/*
 * Callback receiving the modified_dlc list of ints; returns nothing.
 */
using System.Collections.Generic;

public delegate void ModifiedDLCAction(List<int> modified_dlc);
