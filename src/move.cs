/*
 * Drives one draughts piece on an 8x8 board by turning mouse presses, drags and releases into
 * checked moves and captures, then writing the result into the shared GameGUI.Position values and
 * GameGUI.PointObj objects. A press runs ValidateStep over every dark square and places a marker
 * on each legal target. A release converts the pointer to a cell, checks that cell again and
 * passes it to MakeStep, which calls MakeMove or MakeFight. Static fields are shared by all
 * pieces: Lock keeps a multi-capture on one piece, Need_swap blocks input once a turn ends, and
 * prevmove and Silent record the last move and the run of non-capturing moves.
 */
using UnityEngine;

public class move : MonoBehaviour
{
    /// <summary>
    /// Notation of the last move, shared by all pieces: a column letter from 'a' plus posx, and a
    /// rank of 8 minus posy.
    /// </summary>
    public static string prevmove = "";

    /// <summary>
    /// Grid cell of the piece; posy grows downward, matching the negated world y used in every
    /// position update.
    /// </summary>
    public int posx;
    public int posy;
    /// <summary>
    /// Lockx and Locky hold the cell of the piece that must keep capturing while Lock is true.
    /// </summary>
    private static int Lockx;
    private static int Locky;
    private static bool Lock;
    /// <summary>
    /// Sign gives the side and magnitude the rank: ±1 for a man, ±2 for a king, as set on
    /// promotion. A man with state 1 moves toward row 0.
    /// </summary>
    public int state;
    /// <summary>
    /// Number of legal targets found on the last press; drag and release do nothing when it is
    /// zero.
    /// </summary>
    private int Count_Sel;

    /// <summary>
    /// False while a piece is held and set true on release.
    /// </summary>
    public static bool Need_delete;
    public static bool Need_swap;

    /// <summary>
    /// Incremented on each plain move and reset to zero on every capture, so it counts consecutive
    /// non-capturing moves.
    /// </summary>
    public static int Silent;

    void Start()
    {
        // Rounds world coordinates to the nearest cell; y is negated because rows are laid out
        // downward.
        posx = System.Convert.ToInt32(transform.position.x / GameGUI.size);
        posy = -System.Convert.ToInt32(transform.position.y / GameGUI.size);
    }


    /// <summary>
    /// Moves the piece to an empty cell without capturing, updating both board tables and promoting
    /// a man that reaches the far row.
    /// </summary>
    public void MakeMove(int tox, int toy)
    {
        // Example: from (2,5) to (3,4) this gives "c3d4".
        prevmove = (char)(posx + 'a') + (8 - posy).ToString() + (char)(tox + 'a') + (8 - toy).ToString();
        Silent++;
        GameGUI.Position.Set(posx, posy, 0);
        GameGUI.PointObj.Set(posx, posy, null);
        posx = tox;
        posy = toy;
        // Only a man is promoted here; the object is replaced by a new king prefab whose Position
        // value is 2*state, and this object is destroyed.
        if (posy == 0 || posy == 7)
            if (System.Math.Abs(state) == 1)
            {
                GameGUI.Position.Set(posx, posy, 0);
                GameGUI.PointObj.Set(posx, posy, null);
                GameGUI.Position.Set(posx, posy, 2 * state);
                GameObject temp = null;
                if (state == 1)
                    temp = (GameObject)Instantiate(GameGUI.Item_W);
                else
                    temp = (GameObject)Instantiate(GameGUI.Item_B);
                temp.transform.localScale = new Vector3(GameGUI.size * 0.8f, GameGUI.size * 0.8f, 1f);
                temp.transform.position = new Vector3(GameGUI.size * posx, -GameGUI.size * posy, 0);
                move item = temp.GetComponent<move>();
                item.posx = posx;
                item.posy = posy;
                GameGUI.PointObj.Set(posx, posy, temp);
                Destroy(gameObject);
                return;
            }

        // Without promotion the same object moves to the new cell in both tables and on screen.
        GameGUI.Position.Set(posx, posy, state);
        GameGUI.PointObj.Set(posx, posy, gameObject);
        transform.position = new Vector3(GameGUI.size * posx, -GameGUI.size * posy, 0);
    }

    /// <summary>
    /// Moves the piece to (tox,toy), removes the object at (prx,pry) and extends prevmove with the
    /// captured and landing cells.
    /// </summary>
    public void MakeFight(int tox, int toy, int prx, int pry)
    {
        if (prevmove == string.Empty)
            prevmove = ((char)(posx + 'a')).ToString() + (8 - posy).ToString();
        else
            prevmove = prevmove.Remove(prevmove.Length - 3);
        prevmove += ":" + (char)(prx + 'a') + (8 - pry).ToString() + ":" + (char)(tox + 'a') + (8 - toy).ToString();
        Silent = 0;
        GameGUI.Position.Set(posx, posy, 0);
        GameGUI.PointObj.Set(posx, posy, null);
        posx = tox;
        posy = toy;
        GameGUI.Position.Set(posx, posy, state);
        GameGUI.PointObj.Set(posx, posy, gameObject);


        Destroy(GameGUI.PointObj.Get(prx, pry).gameObject);
        GameGUI.Position.Set(prx, pry, 0);

        // The captured cell holds 10*state instead of zero, so ValidateStep sees it as occupied
        // and as the mover's own piece, which stops later captures in the chain from landing on it
        // or crossing it.
        GameGUI.Position.Set(prx, pry, 10 * state);
        GameGUI.PointObj.Set(prx, pry, null);

        // Promotes a man only on its own far row; a king's state of ±2 never matches.
        if (posy == 0 && state == 1 || posy == 7 && state == -1)
        {
            GameGUI.Position.Set(posx, posy, 0);
            GameGUI.PointObj.Set(posx, posy, null);
            GameGUI.Position.Set(posx, posy, 2 * state);
            GameObject temp = null;
            if (state == 1)
                temp = (GameObject)Instantiate(GameGUI.Item_W);
            else
                temp = (GameObject)Instantiate(GameGUI.Item_B);
            temp.transform.localScale = new Vector3(GameGUI.size * 0.8f, GameGUI.size * 0.8f, 1f);
            temp.transform.position = new Vector3(GameGUI.size * posx, -GameGUI.size * posy, 0);
            move item = temp.GetComponent<move>();
            item.posx = posx;
            item.posy = posy;
            GameGUI.PointObj.Set(posx, posy, temp);
            Destroy(gameObject);
        }
        else
            transform.position = new Vector3(GameGUI.size * posx, -GameGUI.size * posy, 0);
    }

    /// <summary>
    /// Carries out a step that ValidateStep has already accepted, then decides whether the turn
    /// ends or the same piece must capture again.
    /// </summary>
    private void MakeStep(int tempx, int tempy)
    {
        int x = 0;
        int y = 0;
        if (System.Math.Abs(state) == 1)
        {
            //проверка простого шага
            if (tempy == posy - state && System.Math.Abs(posx - tempx) == 1)
            {
                MakeMove(tempx, tempy);
                Need_swap = true;
                return;
            }
            //проверка шага-побития
            x = (posx + tempx) / 2;
            y = (posy + tempy) / 2;
            MakeFight(tempx, tempy, x, y);
            // If another capture is possible from the landing cell, Lock keeps the turn on this
            // piece; otherwise Need_swap ends the turn.
            if (GameGUI.CanFight(posx, posy))
            {
                Lock = true;
                Lockx = posx;
                Locky = posy;
            }
            else
            {
                Lock = false;
                Need_swap = true;
            }
        }
        else
        {
            // Gives ±1 per axis; the distance cannot be zero because ValidateStep rejects a
            // zero-length move.
            int dirx = ((tempx - posx) / System.Math.Abs(tempx - posx));
            int diry = ((tempy - posy) / System.Math.Abs(tempy - posy));
            int fight_count = 0;
            //проверка простого шага
            for (int i = 1; i < System.Math.Abs(tempx - posx); i++)
            {
                if (GameGUI.Position.Get(posx + i * dirx, posy + i * diry) * state > 0)
                    return;
                if (GameGUI.Position.Get(posx + i * dirx, posy + i * diry) * state < 0)
                {
                    x = posx + i * dirx;
                    y = posy + i * diry;
                    fight_count++;
                }
            }
            if (fight_count == 0)
            {
                MakeMove(tempx, tempy);
                Need_swap = true;
                return;
            }
            //проверка шага-побития
            int captured_value = GameGUI.Position.Get(x, y);
            GameGUI.Position.Set(posx, posy, 0);
            // The king's start is cleared and the captured cell is set to the mover's value so
            // CanFight neither blocks on the start nor counts the same piece again.
            GameGUI.Position.Set(x, y, 0);
            GameGUI.Position.Set(x, y, state);
            GameGUI.Position.Set(tempx, tempy, state);
            bool fights_on = GameGUI.CanFight(tempx, tempy);
            GameGUI.Position.Set(tempx, tempy, 0);
            // Walks the empty cells beyond the captured piece, stopping at the board edge or the
            // first occupied cell, and tests each as a landing square that could continue the
            // capture.
            for (int i = (System.Math.Abs(x - posx) + 1); i <= 8 && !fights_on; i++)
            {
                if (posx + i * dirx < 0 || posx + i * dirx >= 8 || posy + i * diry < 0 || posy + i * diry >= 8)
                    break;
                if (GameGUI.Position.Get(posx + i * dirx, posy + i * diry) != 0)
                    break;
                GameGUI.Position.Set(posx + i * dirx, posy + i * diry, state);
                if (GameGUI.CanFight(posx + i * dirx, posy + i * diry))
                {
                    GameGUI.Position.Set(posx + i * dirx, posy + i * diry, 0);
                    GameGUI.Position.Set(posx, posy, state);
                    GameGUI.Position.Set(x, y, 0);
                    GameGUI.Position.Set(x, y, captured_value);
                    return;
                }
                else
                    GameGUI.Position.Set(posx + i * dirx, posy + i * diry, 0);
            }
            // Restores the board before MakeFight performs the capture for real.
            GameGUI.Position.Set(tempx, tempy, 0);
            GameGUI.Position.Set(x, y, 0);
            GameGUI.Position.Set(x, y, captured_value);
            GameGUI.Position.Set(posx, posy, state);
            MakeFight(tempx, tempy, x, y);
            if (GameGUI.CanFight(posx, posy))
            {
                Lock = true;
                Lockx = posx;
                Locky = posy;
            }
            else
            {
                Lock = false;
                Need_swap = true;
            }
        }
    }


    /// <summary>
    /// Returns whether this piece may move to (tempx,tempy): the target must be on the board, on a
    /// dark square with x+y odd, empty and on a diagonal of nonzero length.
    /// </summary>
    private bool ValidateStep(int tempx, int tempy)
    {
        //проверяем на коррекнтость
        if (tempx >= 0 && tempx < 8 && tempy >= 0 && tempy < 8)
        { }
        else
            return false;
        if ((tempx + tempy) % 2 == 0)
            return false;
        //проверяем правильность клетки
        if (GameGUI.Position.Get(tempx, tempy) != 0)
            return false;
        //проверяем, не симметричный ли ход
        if ((System.Math.Abs(tempx - posx) != System.Math.Abs(tempy - posy)) || (System.Math.Abs(tempy - posy) == 0))
            return false;
        int x = 0;
        int y = 0;
        if (System.Math.Abs(state) == 1)
        {
            //проверка простого шага
            if (tempy == posy - state && System.Math.Abs(posx - tempx) == 1)
            {
                // A simple step is refused whenever GameGUI.CanFight() reports true.
                if (GameGUI.CanFight())
                    return false;
                return true;
            }
            //проверка шага-побития
            x = (posx + tempx) / 2;
            y = (posy + tempy) / 2;
            // A man's capture is exactly two cells in any diagonal direction, backwards included,
            // over an opposing piece.
            if (System.Math.Abs(tempy - posy) == 2 && System.Math.Abs(posx - tempx) == 2 && GameGUI.Position.Get(x, y) * state < 0)
                return true;
            else
                return false;
        }
        else
        {
            int dirx = ((tempx - posx) / System.Math.Abs(tempx - posx));
            int diry = ((tempy - posy) / System.Math.Abs(tempy - posy));
            int fight_count = 0;
            //проверка простого шага
            for (int i = 1; i < System.Math.Abs(tempx - posx); i++)
            {
                if (GameGUI.Position.Get(posx + i * dirx, posy + i * diry) * state > 0)
                    return false;
                if (GameGUI.Position.Get(posx + i * dirx, posy + i * diry) * state < 0)
                {
                    x = posx + i * dirx;
                    y = posy + i * diry;
                    fight_count++;
                }
            }
            // A king may cross at most one piece, and none of its own side.
            if (fight_count > 1)
                return false;
            if (fight_count == 0)
            {
                if (GameGUI.CanFight())
                    return false;
                return true;
            }
            //проверка шага-побития
            int captured_value = GameGUI.Position.Get(x, y);
            // The board is changed here only to test landing squares and is restored before every
            // return.
            GameGUI.Position.Set(posx, posy, 0);
            GameGUI.Position.Set(x, y, 0);
            GameGUI.Position.Set(x, y, state);
            GameGUI.Position.Set(tempx, tempy, state);
            bool fights_on = GameGUI.CanFight(tempx, tempy);
            GameGUI.Position.Set(tempx, tempy, 0);
            // When the chosen landing cannot continue capturing but a farther empty cell on the
            // same line can, the move is rejected so the king must land where the capture goes on.
            for (int i = (System.Math.Abs(x - posx) + 1); i <= 8 && !fights_on; i++)
            {
                if (posx + i * dirx < 0 || posx + i * dirx >= 8 || posy + i * diry < 0 || posy + i * diry >= 8)
                    break;
                if (GameGUI.Position.Get(posx + i * dirx, posy + i * diry) != 0)
                    break;
                GameGUI.Position.Set(posx + i * dirx, posy + i * diry, state);
                if (GameGUI.CanFight(posx + i * dirx, posy + i * diry))
                {
                    GameGUI.Position.Set(posx + i * dirx, posy + i * diry, 0);
                    GameGUI.Position.Set(posx, posy, state);
                    GameGUI.Position.Set(x, y, 0);
                    GameGUI.Position.Set(x, y, captured_value);
                    return false;
                }
                else
                    GameGUI.Position.Set(posx + i * dirx, posy + i * diry, 0);
            }
            GameGUI.Position.Set(tempx, tempy, 0);
            GameGUI.Position.Set(x, y, 0);
            GameGUI.Position.Set(x, y, captured_value);
            GameGUI.Position.Set(posx, posy, state);
            return true;
        }
    }


    /// <summary>
    /// Shows legal targets for this piece, but only on its side's turn and when no end of game,
    /// pending turn change, stack, animation or pause blocks input.
    /// </summary>
    private void OnMouseDown()
    {
        Count_Sel = 0;
        if (Need_swap == true)
            return;
        // The product is positive only when this piece's sign matches GameGUI.Position.color.
        if (GameGUI.Position.color * state <= 0)
            return;
        if (GameGUI.EndGame != 0)
            return;
        if (GameGUI.Stack_Count != 0)
            return;
        if (GameGUI.State_Anim != 0)
            return;
        if (GameGUI.pause)
            return;
        Need_delete = false;
        // Tests only dark squares; each legal target gets an Item_H marker at its cell's world
        // position.
        for (int i = 0; i < 8; i++)
            for (int j = 0; j < 8; j++)
                if ((i + j) % 2 == 1)
                    if (ValidateStep(i, j))
                    {
                        GameObject temp = (GameObject)Instantiate(GameGUI.Item_H);
                        temp.transform.position = new Vector3(i * GameGUI.size, -j * GameGUI.size, 0);
                        Count_Sel++;
                    }
    }


    /// <summary>
    /// Makes the piece follow the pointer while dragging, under the same conditions as a press and
    /// only if it has targets.
    /// </summary>
    private void OnMouseDrag()
    {
        if (GameGUI.pause)
            return;
        if (Need_swap == true)
            return;
        if (GameGUI.Stack_Count != 0)
            return;
        if (GameGUI.Position.color * state <= 0)
            return;
        if (GameGUI.EndGame != 0)
            return;
        if (Count_Sel == 0)
            return;
        Vector3 pos = Input.mousePosition;
        // A depth of 2 places the piece in front of the camera at the pointer's world position.
        pos.z = 2;
        gameObject.transform.position = Camera.main.ScreenToWorldPoint(pos);
    }


    /// <summary>
    /// Drops the piece: it first snaps back to its own cell, so a rejected drop leaves it in place,
    /// then it moves if the pointer cell passes ValidateStep.
    /// </summary>
    private void OnMouseUp()
    {
        Need_delete = true;
        if (Count_Sel == 0)
            return;
        if (GameGUI.pause)
            return;
        Vector3 end;
        if (Need_swap == true)
            return;
        if (GameGUI.Stack_Count != 0)
            return;
        end.x = posx * GameGUI.size;
        end.y = -posy * GameGUI.size;
        end.z = 0;
        transform.position = end;
        if (GameGUI.EndGame != 0)
            return;
        if (GameGUI.Position.color * state <= 0)
            return;
        // During a multi-capture only the locked piece may move.
        if (Lock && (Lockx != posx || Locky != posy))
            return;
        end.x = Input.mousePosition.x;
        end.y = Input.mousePosition.y;
        end.z = 10;
        end = Camera.main.ScreenToWorldPoint(end);
        // Converts the pointer position to a cell the same way Start does, with y negated.
        int tempx = System.Convert.ToInt32(end.x / GameGUI.size);
        int tempy = -System.Convert.ToInt32(end.y / GameGUI.size);
        if (!ValidateStep(tempx, tempy))
            return;
        MakeStep(tempx, tempy);
    }


    /// <summary>
    /// Empty; all behaviour comes from the mouse callbacks.
    /// </summary>
    void Update()
    {

    }
}
