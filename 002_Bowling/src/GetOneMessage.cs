/*
 * Callback delegate that receives one mdl_Message and returns nothing.
 */
using Models;

public delegate void GetOneMessage(mdl_Message msg);
