using Managers;
using UnityEngine.SceneManagement;
using System.Net.Sockets;
using Common;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// Codes are explicit and must keep their numbers; the SMG_ and SMD_ prefixes share one
    /// sequence.
    /// </summary>
    public enum SplitMoneyGame
    {
        SMG_GET_ENABLE_PLAYE = 0,
        SMG_GET_F_RANDOM = 1,
        SMG_SET_NEXT = 2,
        SMG_END_SPLIT_GAME = 3,
        SMD_GET_LAST_SPLIT = 4,
        SMD_CONT_GAME = 5,
        SMD_NO_GAME_START = 6,
        SMD_SET_SPLIT = 7,
        SMD_GET_CURENT_POINT = 8,
        SMD_ERR_NO_SPLIT_GAME = 9,
        SMD_GET_SPLIT_GAME_STATUS = 10,
        SMD_NEW_GAME_ADD = 11,
        SMD_SET_PAUSE = 12,			//игра на паузу
        /// <summary>
        /// No member has value 13; SMD_CONTINUE_GAME follows SMD_SET_PAUSE at 14.
        /// </summary>
        SMD_CONTINUE_GAME = 14,		//продолжить игру
        SMD_GAME_IS_PAUSED = 15,	//проверка на паузу
        SMD_LEVEL_SEND = 16,	//отправка на сервер результата уровня
        SMD_GET_LEVEL_STAT = 17, //получить статистику по уровню
        SMD_PRIZE_ADDED = 18,
    }
    /// <summary>
    /// SMGT_NORMAL is 0, so an unset type reads as a normal game.
    /// </summary>
    public enum SplitMoneyGameType {
        SMGT_NORMAL = 0,
        SMGT_BUY = 1,
    }
    /// <summary>
    /// Values run contiguously from 0 to 16.
    /// </summary>
    public enum MSG_CONST
    {
        MM_CONT_ID = 0,		//идентификатор контейнера получения приза/выигрыша
        MM_TOURN_ID = 1,		//идентификатор турнира
        MM_GAME_ID = 2,		//идентификатор игры
        MM_PRIZE_ID = 3,		//идентификатор приза
        MM_ACH_ID = 4,		//идентификатор ачивки
        MM_LEAD_ID = 5,		//идентификатор лидера
        MM_CURRENCY_ID = 6,	//идентификатор валюты
        MM_CUPON_ID = 7,		//идентификатор купона
        MM_FRIEND_ID = 8,

        MM_GPOINT_F = 9,		//госпоинт "От кого"
        MM_GPOINT_S = 10,		//госпоинт "кому"
        MM_NAME = 11,			//название
        MM_AVER = 12,			//некая "характеристика"
        MM_POS = 13,			//некий "номер"
        MM_COUNT = 14,			//свободное поле под значение
        MM_TIME_COUNT = 15,			//свободное поле под значение - время
        MM_PRODUKT_ID = 16,		//идентификатор продукта

    };
    /// <summary>
    /// Numbering starts at 1, so 0, the default of an unset field, matches no member.
    /// </summary>
    public enum MSGW_TYPE
    {
        MT_MY_PLAY  = 1,  //Сообщения верхней панели "Сообщения от меня"
        MT_FRIEND_PLAY = 2,  // "Сообщения от друзей"
        MT_ALARM = 3,// "Оповещения"
        MT_FINANCE = 4,  //Сообщения верхней панели "Финанс"
        MT_SERVICE = 5,//Сообщения верхней панели "Сервис"
        MT_WEBPP= 6,//Сообщения верхней панели "WEB-Кошелек"
    };
    /// <summary>
    /// Numbering starts at 0, so an unset importance reads as MI_INFO.
    /// </summary>
    public enum MSGW_IMPORTANCE
    {
        MI_INFO = 0,			//Информация (серое),
        MI_ALARM = 1,			//Аларм (красное),
        MI_AD = 2,			//Ад(синее)

    };
}
