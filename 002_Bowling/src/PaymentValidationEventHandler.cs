/*
 * Callback reporting a Buy_Item_Type, an int id and a TRANS_ERROR_TYPE.
 */
using Models;
using Common;

public delegate void PaymentValidationEventHandler(Buy_Item_Type msg, int id, TRANS_ERROR_TYPE error_type);
