/*
 * Holds each piece of UI text as a public static string, English by default, with a private
 * Russian twin whose name ends in R. SetLocaleRus copies every Russian value over its public twin,
 * so text read after the call comes out in Russian. MainGui calls it at startup when the system
 * language is Russian. Nothing in this class switches back to English.
 */
using UnityEngine;

public class Locale : MonoBehaviour {

    /// <summary>
    /// Starts with a space, while the Russian value starts with a line break, so text placed before
    /// it stays apart from it in both languages.
    /// </summary>
    public static string Win=" win!";
    public static string Back_menu="Back to menu";
    public static string DRAW="DRAW";
    public static string NewGame="New Game" ;
    public static string Settings="Settings" ;
    public static string SKINB="Board's skin";
    public static string SKIN1="Checker 1";
    public static string SKIN2="Checker 2";
    public static string THINK="Bot is thinking";
    public static string SAVED="Saved";
    public static string EXIT="Exit?";
    public static string YES="YES";
    public static string NO="NO";
    public static string ONEPL="One Player" ;
    public static string TOWPL="Two Player" ;
    public static string LOADG="Load Game" ;
    public static string PL1N="Player's name" ;
    public static string PL2N="Player's 2 name" ;
    public static string PLC="Player's color";
    public static string DFC="Difficult" ;
    public static string RESTART="Restart?" ;
    public static string SAVE="Save";
    /// <summary>
    /// Five entries, one per difficulty level. The Russian list has the same count and order, so an
    /// index into one list stays valid after the switch.
    /// </summary>
    public static string[] DiffName= new string[] {"very easy", "easy", "normal", "hard", "very hard"};
    public static string pl1="player 1" ;
    public static string pl2="player 2" ;
    public static string Comp="Computer";

    private static string WinR="\nпобедил!" ;
    private static string Back_menuR="Выйти в меню" ;
    private static string DRAWR="НИЧЬЯ";
    private static string NewGameR="Новая игра" ;
    private static string SettingsR="Настройки" ;
    private static string SKINBR="Вид доски" ;
    private static string SKIN1R="\"Белая\" шашка" ;
    private static string SKIN2R="\"Чёрная\" шашка" ;
    private static string THINKR="Бот думает" ;
    private static string SAVEDR="Сохранено" ;
    private static string RESTARTR="Заново?" ;
    private static string EXITR="Выйти?" ;
    private static string YESR="Да" ;
    private static string NOR="Нет" ;
    private static string ONEPLR="Один игрок" ;
    private static string TOWPLR="Два игрока" ;
    private static string LOADGR="Загрузить" ;
    private static string PL1NR="Имя игрока" ;
    private static string PL2NR="Имя 2 игрока" ;
    private static string PLCR="Цвет игрока" ;
    private static string DFCR="Сложность" ;
    private static string SAVER="Сохранения" ;
    private static string[] DiffNameR= new string[] {"оч. лёгкий", "лёгкий", "средний", "сложный", "оч. сложный"};
    private static string pl1R="игрок 1" ;
    private static string pl2R="игрок 2" ;
    private static string CompR="Компьютер" ;

    /// <summary>
    /// Works on static fields, so it acts on the whole process. It does not depend on any instance
    /// and may be called before any GUI is drawn.
    /// </summary>
    public static void SetLocaleRus()
    {
        Win=WinR ;
        Back_menu=Back_menuR ;
        DRAW=DRAWR;
        NewGame=NewGameR ;
        Settings=SettingsR ;
        SKINB=SKINBR ;
        SKIN1=SKIN1R ;
        SKIN2=SKIN2R ;
        THINK=THINKR ;
        SAVED=SAVEDR ;
        EXIT=EXITR ;
        YES=YESR ;
        NO=NOR ;
        ONEPL=ONEPLR ;
        TOWPL=TOWPLR ;
        LOADG=LOADGR ;
        PL1N=PL1NR ;
        PL2N=PL2NR ;
        PLC=PLCR ;
        DFC=DFCR ;
        SAVE=SAVER ;
        RESTART=RESTARTR ;
        // Assigns the array reference, so after this DiffName and DiffNameR are the same array and
        // a change to one shows in the other.
        DiffName=DiffNameR ;
        pl1=pl1R ;
        pl2=pl2R ;
        Comp=CompR ;
    }
}
