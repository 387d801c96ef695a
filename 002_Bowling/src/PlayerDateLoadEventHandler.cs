/*
 * Callback that receives one mdl_Player_Data and returns nothing.
 */
using Models;

public delegate void PlayerDateLoadEventHandler(mdl_Player_Data ply);
