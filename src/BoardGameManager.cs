/*
 * Runs a two-sided board game on a 6-row by 7-column grid of cell objects and moves scene pieces
 * between them. Start builds the grid and places pieces from one of four layouts. On the player's
 * turn, Update turns mouse clicks into selections and moves, and on the opponent's turn it starts
 * an AI coroutine. Both sides share movableCellList: setCursorMan or setCursorWoman fills it,
 * cursorReset empties it, and movePiece calls cursorReset first, so any list the caller still
 * needs must be read or copied before a move. Trial moves swap cell contents and push undo records
 * onto redoCellObjects, which redoPiece pops in last-in, first-out order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Cells are indexed as cells[row, column], while each cell's position holds (column, row), so
/// cells[p.y, p.x] finds the cell at position p.
/// </summary>
public class BoardGameManager : MonoBehaviour
{
    //定数
    [SerializeField]
    public float positionValue = -0.03f;
    /// <summary>
    /// One entry of a starting layout: the scene piece to place and where to put it.
    /// </summary>
    [Serializable]
    protected class DefaultPieceObject
    {
        /// <summary>
        /// An existing scene object; placement moves it and stores it in the cell, so no copy is
        /// made.
        /// </summary>
        public PieceScripts pieceObject;
        /// <summary>
        /// x is the column and y is the row, matching cell.position.
        /// </summary>
        public Vector2Int position;
        /// <summary>
        /// When set, only position.y is used and the column is drawn at random among the empty
        /// cells of that row.
        /// </summary>
        public bool randomLine;
        /// <summary>
        /// Entries with this set are skipped during placement.
        /// </summary>
        public bool disable;
    }
    /// <summary>
    /// startGame casts a plain int to this type, so the numeric values are part of its contract.
    /// </summary>
    public enum TurnType
    {
        Player = 0,
        Opponent = 1,
        GameStart = 2,
        GameSet = 3,
    }
    public enum PieceType
    {
        None = 0,
        PlayerMan = 1,
        PlayerWoman = 2,
        OpponentMan = 3,
        OpponentWoman = 4,
        Cone = 5,
        Coin = 6,
    }
    /// <summary>
    /// Undo record for a trial move; undoing swaps the contents of to back into from.
    /// </summary>
    protected class RedoCellObject
    {
        public BoardGameCellScript to;
        public BoardGameCellScript from;
        public RedoCellObject(BoardGameCellScript _to, BoardGameCellScript _from)
        {
            this.to = _to;
            this.from = _from;
        }
    }
    [SerializeField]
    private GameObject boardObject;
    [SerializeField]
    public Vector3 boardStartPosition;
    [SerializeField]
    protected GameObject cellPrefab;
    [SerializeField]
    private bool select;
    /// <summary>
    /// Targets for the piece whose cursors were shown last; player clicks and the AI read it after
    /// setCursorMan or setCursorWoman fill it.
    /// </summary>
    private List<BoardGameCellScript> movableCellList = new List<BoardGameCellScript>();
    /// <summary>
    /// 6 rows by 7 columns, filled in Start and never replaced.
    /// </summary>
    public BoardGameCellScript[,] cells = new BoardGameCellScript[6, 7];
    //カーソル
    [SerializeField]
    private GameObject[] cursors;
    /// <summary>
    /// When true, men step only orthogonally (four targets) instead of to all eight neighbours.
    /// </summary>
    [SerializeField]
    private bool disableAngle;
    //セレクトセル(動かす前のポジション)
    private BoardGameCellScript selectCell;
    //ターン
    [SerializeField]
    private TurnType turnType;
    //ピースリスト
    private List<BoardGameCellScript> playerWoman = new List<BoardGameCellScript>();
    /// <summary>
    /// The four piece lists are rebuilt from the board by getPiece after every move, real or trial,
    /// so they always match the current cell contents.
    /// </summary>
    private List<BoardGameCellScript> opponentWoman = new List<BoardGameCellScript>();
    private List<BoardGameCellScript> playerMan = new List<BoardGameCellScript>();
    private List<BoardGameCellScript> opponentMan = new List<BoardGameCellScript>();
    /// <summary>
    /// Stack of trial moves that are not yet undone; the AI clears it at the start of each opponent
    /// turn.
    /// </summary>
    private List<RedoCellObject> redoCellObjects = new List<RedoCellObject>();

    //初期配置ピース
    [Header("pieces")]
    [SerializeField]
    private DefaultPieceObject[] defaultPieceObjects;
    [SerializeField]
    private DefaultPieceObject[] twoPieceObjects;
    [SerializeField]
    private DefaultPieceObject[] easyPieceObjects;
    [SerializeField]
    private DefaultPieceObject[] twoPieceRandomObjects;
    /// <summary>
    /// Overwritten in setPieces by gameTypeInt when that asset is assigned.
    /// </summary>
    [SerializeField]
    private GameType gameType;
    public enum GameType
    {
        Default, TwoPieces, Easy, TwoPiecesRandom
    }
    [SerializeField]
    private GlobalVariableIntScriptableObject gameTypeInt;
    [Header("Audio")]
    [SerializeField]
    private AudioClip putClip;
    [SerializeField]
    private AudioClip collisionClip;


    //選択中のピース
    public PieceScripts selectPiece = null;
    /// <summary>
    /// Local offset added to a piece while it is selected and subtracted when the selection
    /// switches to another piece.
    /// </summary>
    public Vector3 pickUpPosition;

    //ray
    [SerializeField]
    private bool rayCastEnable = true;
    /// <summary>
    /// Raycast length in world units for mouse picking.
    /// </summary>
    private float maxDistance = 20;

    //イベント
    [Header("Event")]
    [SerializeField]
    private UnityEvent gameStartEvent;
    [SerializeField]
    private UnityEvent gameSetEvent;

    //UI
    [Header("UI")]
    [SerializeField]
    private GameObject playerTurnImage;
    [SerializeField]
    private GameObject opponentTurnImage;
    [SerializeField]
    private TextMeshProUGUI winCountTMP;

    //GlobalVariable
    [Header("GV")]
    [SerializeField]
    private GlobalVariableBoolScriptableObject resultBoolGV;
    [SerializeField]
    private GlobalVariableIntScriptableObject winCountGV;

    // Start is called before the first frame update
    void Start()
    {
        // Update acts only in Player or Opponent, so the board stays idle until startGame sets one
        // of them.
        turnType = TurnType.GameStart;

        // Outer loop walks rows (dimension 0, six), inner loop walks columns (dimension 1, seven).
        for (int i = 0; i < cells.GetLength(0); i++)
        {
            for (int j = 0; j < cells.GetLength(1); j++)
            {
                var cellObject = Instantiate(cellPrefab, boardObject.transform);
                var cell = cellObject.GetComponent<BoardGameCellScript>();
                cells[i, j] = cell;
                // Position is stored as (column, row): the cell at row 2, column 3 gets (3, 2).
                cell.position = new Vector2Int(j, i);
                // Row i shifts along local x and column j along local z; with positionValue -0.03,
                // row 2, column 3 sits at boardStartPosition + (-0.06, 0, 0.09).
                cellObject.transform.localPosition = boardStartPosition + new Vector3(positionValue * i, 0, -positionValue * j);
            }
        }
        // Pieces can only be placed after every cell exists, because placement reads cell
        // transforms.
        setPieces();
        setWinCount();
    }

    public void setWinCount()
    {
        // The "00" format pads to two digits: 7 shows as "x07", and 123 shows as "x123".
        winCountTMP.text = "x" + winCountGV.value.ToString("00");
    }

    public void startGame(int _turnType)
    {
        // 0 starts with the player and 1 with the opponent, following the TurnType values.
        turnType = (TurnType)_turnType;
        gameStartEvent.Invoke();
    }

    //ピースの配置
    public void setPieces()
    {
        //初期値セット
        if(gameTypeInt != null)
        {
            // The stored int maps in declaration order: 0 Default, 1 TwoPieces, 2 Easy, 3
            // TwoPiecesRandom.
            gameType = (GameType)gameTypeInt.value;
        }

        DefaultPieceObject[] _default = null;

        switch (gameType)
        {
            case GameType.Default:
                _default = defaultPieceObjects;
                break;
            case GameType.TwoPieces:
                _default = twoPieceObjects;
                break;
            case GameType.Easy:
                _default = easyPieceObjects;
                break;
            case GameType.TwoPiecesRandom:
                _default = twoPieceRandomObjects;
                break;
        }


        // Entries are placed in array order, so a fixed entry listed after a random one may land
        // on the same cell.
        foreach (var p in _default)
        {
            if(!p.disable)
            {
                //行はランダム・列はランダムではない場合
                if (p.randomLine)
                {
                    // The loop ends only when it finds an empty cell, so the chosen row needs at
                    // least one free column when this entry is reached.
                    bool putEnd = false;
                    while (putEnd == false)
                    {
                        // The int overload excludes the upper bound, so r runs from 0 to 6.
                        var r = UnityEngine.Random.Range(0, cells.GetLength(1));
                        if (cells[p.position.y, r].pieceScripts == null)
                        {
                            cells[p.position.y, r].pieceScripts = p.pieceObject;
                            p.pieceObject.gameObject.transform.position = cells[p.position.y, r].transform.position;
                            putEnd = true;
                        }
                    }
                }
                else
                {
                    // Fixed placement writes the cell without checking it, so a later entry at the
                    // same spot replaces the earlier one in the cell.
                    cells[p.position.y, p.position.x].pieceScripts = p.pieceObject;
                    p.pieceObject.gameObject.transform.position = cells[p.position.y, p.position.x].transform.position;
                }
            }
        }
    }

    //ターンチェンジ
    public void changeTurn(TurnType _turnType)
    {
        // GameSet is final: once the game ends, later turn changes are ignored, which stops the
        // moves that follow a winning capture from reopening play.
        if(turnType != TurnType.GameSet)
        {
            this.turnType = _turnType;
        }
    }

    //各処理
    void Update()
    {

        //プレイヤーのターンのみアイテムを掴むことができる
        if (turnType == TurnType.Player)
        {
            // The turn banners are set every frame while in this state.
            playerTurnImage.SetActive(true);
            opponentTurnImage.SetActive(false);

            // The ray is built each frame from the main camera through the mouse position.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if(rayCastEnable)
            {
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, maxDistance))
                {
                    // A left click is handled before hitRay, so hover logic sees the board after
                    // any move made by that click.
                    if (Input.GetMouseButtonDown(0))
                    {
                        clickLeftButton(hit);
                    }
                    else if (Input.GetMouseButtonDown(1))
                    {

                    }
                    // Called every frame the ray hits something, clicked or not.
                    hitRay(hit, Input.mousePosition);
                }
                else
                {
                    // Missing the board clears hover state and restores the default system cursor.
                    hitReset();
                    Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
                }

            }
            else
            {
                hitReset();
            }
        }
        else if(turnType == TurnType.Opponent)
        {
            playerTurnImage.SetActive(false);
            opponentTurnImage.SetActive(true);

            // StartCoroutine runs the coroutine body at once up to its first yield, and the body
            // sets opponentTurn to true before that, so the next frame does not start a second
            // coroutine.
            if(!opponentTurn)
            {
                StartCoroutine(opponentTurnCoroutine());
            }
        }
    }

    //Opponentのターン--Coroutine
    private bool opponentTurn = false;
    /// <summary>
    /// Chooses and plays one opponent move in priority order, ending the turn at the first rule
    /// that moves. Order: capture the player woman; move an opponent woman off a cell next to a
    /// player man; among man moves that end next to the player woman, pick one that confines her;
    /// stop a threatened trap on an opponent woman; otherwise move a man toward the player woman.
    /// Trial moves with undo let each rule test positions without changing the real board. The code
    /// reads playerWoman[0] and opponentWoman[0], so it expects one of each on the board.
    /// </summary>
    private IEnumerator opponentTurnCoroutine()
    {
        BoardGameCellScript _betterCellTo = null;
        BoardGameCellScript _betterCellFrom = null;

        // Blocks Update from starting another copy until endOpponentTurn or the final branch
        // clears it.
        opponentTurn = true;

        //盤上のピースを確認してリストに格納
        getPiece();

        //待ち時間
        redoCellObjects.Clear();
        // Random 0.6 to 0.9 second pause before the opponent acts.
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.6f, 0.9f));

        //---------------------
        //プレイヤー女の子を取りに行く
        List<BoardGameCellScript> moveCellList = new List<BoardGameCellScript>();
        // Parallel lists: index k pairs the opponent man's cell fromCellList[k] with its target
        // moveCellList[k].
        List<BoardGameCellScript> fromCellList = new List<BoardGameCellScript>();

        //オポルドの移動候補地を列挙
        foreach (var o in opponentMan)
        {
            //ピースのセットしたポジションのスポーンカーソルを感知＆候補地をリスト化
            setCursorMan(o.position, TurnType.Opponent);

            // Filled by the setCursorMan call just above with the Opponent rules, so targets
            // holding the player woman are included.
            foreach (var c in movableCellList)
            {
                //デス攻撃できる
                if (c.pieceScripts != null && c.pieceScripts.pieceType == PieceType.PlayerWoman)
                {
                    Debug.Log("Opponent Win!");
                    // A real move onto the player woman; movePiece sees the capture and ends the
                    // game.
                    movePiece(o, c);
                    endOpponentTurn();
                    yield break;
                }
                //とれるターンチェックして候補地に追加
                if (piecesDistance(c.position, playerWoman[0].position) <= 1)
                {
                    // Kept when the target is within Chebyshev distance 1 of the player woman, so
                    // the man ends up next to her.
                    fromCellList.Add(o);//OM位置格納
                    moveCellList.Add(c);//OM移動先格納
                }
            }
        }
        //---------------------
        //候補地に移動
        if (fromCellList.Count > 0)
        {
            // Random default in case the scoring below never replaces it.
            var rn = UnityEngine.Random.Range(0, fromCellList.Count);
            _betterCellFrom = fromCellList[rn];
            _betterCellTo = moveCellList[rn];
        }

        //---------------------
        //プレイヤー男の子に同じマスに行く
        foreach (var o in opponentWoman)
        {
            // Only opponent women already next to some player man (Chebyshev distance 1) try to
            // escape.
            foreach (var p in playerMan)
            {
                if (piecesDistance(o.position, p.position) <= 1)
                {
                    // This refills movableCellList with the woman's sliding targets.
                    setCursorWoman(o.position);

                    List<BoardGameCellScript> mc = new List<BoardGameCellScript>(movableCellList);

                    // Picks the safe target with the largest sum of distances to all player men;
                    // ties keep the first one found.
                    BoardGameCellScript _escapeCell = null;
                    int _maxDistance = 0;

                    foreach (var c in mc)
                    {
                        bool _nearPlayerMan = false;
                        foreach (var p2 in playerMan)
                        {
                            if (piecesDistance(c.position, p2.position) <= 1)
                            {
                                _nearPlayerMan = true;
                            }
                        }
                        // Cells next to any player man are skipped, so the escape never lands
                        // inside a man's reach.
                        if (_nearPlayerMan == false)
                        {
                            int _distance = 0;
                            foreach (var p2 in playerMan)
                            {
                                _distance += piecesDistance(c.position, p2.position);
                            }
                            if (_maxDistance < _distance)
                            {
                                _maxDistance = _distance;
                                _escapeCell = c;
                            }
                        }
                    }
                    // No safe target means this woman stays, and the search moves on to the next
                    // pair.
                    if (_escapeCell != null)
                    {
                        movePiece(o, _escapeCell);
                        endOpponentTurn();
                        yield break;
                    }
                }
            }
        }

        //---------------------
        //候補地がある場合
        if (fromCellList.Count > 0)
        {
            int _minReach = int.MaxValue;
            int _minManDistance = int.MaxValue;
            // Each candidate is tried on the board, scored from the player woman's replies, then
            // undone.
            for (int i = 0; i < fromCellList.Count; i++)
            {
                bool _checkmate = true;
                // Trial swap, with its undo record pushed next so redoPiece can restore it.
                movePiece(fromCellList[i], moveCellList[i], true);
                redoCellObjects.Add(new RedoCellObject(moveCellList[i], fromCellList[i]));

                //このターンのチェック
                setCursorWoman(playerWoman[0].position);

                // About 90% of candidates are scored; the rest skip scoring, which randomizes the
                // choice.
                if (UnityEngine.Random.Range(0f, 1f) < 0.9f)
                {
                    //PWにとって最善のコマか
                    int _reach = 0;
                    int _manDistance = 0;
                    foreach (var m in movableCellList)
                    {
                        //PWと移動可能位置の距離を合計
                        _reach += piecesDistance(playerWoman[0].position, m.position);
                        //PWの移動可能位置と説OMの距離を合計
                        foreach (var p in opponentMan)
                        {
                            _manDistance += piecesDistance(m.position, p.position);
                        }
                    }
                    // Smaller _reach means the player woman's sliding targets are closer to her,
                    // so she is more confined; for example, targets at distances 1 and 2 give 3,
                    // which beats targets at 4 and 5 giving 9.
                    if (_reach < _minReach)
                    {
                        _betterCellFrom = fromCellList[i];
                        _betterCellTo = moveCellList[i];
                        _minReach = _reach;
                        _minManDistance = _manDistance;
                    }
                    //PWにとって最善=同じときは位置がOMに一番近いものを採用
                    else if (_reach == _minReach)
                    {
                        // On equal reach, the candidate whose woman targets lie closer in total to
                        // the opponent men wins.
                        if (_manDistance < _minManDistance)
                        {
                            _betterCellFrom = fromCellList[i];
                            _betterCellTo = moveCellList[i];
                            _minManDistance = _manDistance;
                        }
                    }
                }


                //4男詰みが潰せるか---このターン(PM)のチェック
                foreach (var m in movableCellList)
                {
                    Debug.Log("CheckMateCheck:PlayerWoman:" + movableCellList.Count);
                    // _checkmate stays true only if every target of the player woman is next to an
                    // opponent man; with no targets the loop does not run and it stays true.
                    _checkmate = opponentCheckmateCheck(m, opponentMan);
                    if (_checkmate == false)
                    {
                        break;
                    }
                }
                // Undo runs before the checkmate test, so a trapping candidate is recorded on a
                // restored board.
                redoPiece();
                // A candidate that leaves the player woman no safe square overrides all scoring
                // and stops the search.
                if (_checkmate)
                {
                    Debug.Log("!!PlayerCheckMate(GameEnd)!!");
                    _betterCellFrom = fromCellList[i];
                    _betterCellTo = moveCellList[i];
                    break;
                }
            }
            //---------------------
            Debug.Log("!!PlayerCheckMate!!");

            // Real move; the player woman can be next to this target but is not on it, so no
            // capture happens here.
            movePiece(_betterCellFrom, _betterCellTo);

            endOpponentTurn();
            yield break;
        }
        //---------------------
        //プレイヤーが4男積みかどうか次のターンで確認
        List<BoardGameCellScript> opWomen = new List<BoardGameCellScript>();
        // Copies, because the trial moves below call getPiece, which rebuilds opponentMan and
        // opponentWoman, and a foreach over those lists would fail once they change.
        List<BoardGameCellScript> opMen = new List<BoardGameCellScript>();
        foreach (var o in opponentWoman)
        {
            opWomen.Add(o);
        }
        foreach (var o in opponentMan)
        {
            opMen.Add(o);
        }

        // Looks for a player man that could trap an opponent woman on the player's next move.
        foreach (var ow in opWomen)
        {
            //脅威になりうる対象の列挙
            List<BoardGameCellScript> pc = new List<BoardGameCellScript>();
            foreach (var p in playerMan)
            {
                // Only men exactly two steps away (Chebyshev) count: they cannot capture yet but
                // could move next to her.
                if (piecesDistance(ow.position, p.position) == 2)
                {
                    pc.Add(p);
                }
            }
            foreach (var pc2 in pc)
            {
                Debug.Log("CheckmateCheck!");
                // The player's rules apply here, so targets holding the opponent woman are
                // included.
                setCursorMan(pc2.position, TurnType.Player);

                // A separate list, because movePiece below clears movableCellList.
                List<BoardGameCellScript> psable = new List<BoardGameCellScript>();

                //嫌がる
                foreach (BoardGameCellScript m in movableCellList)
                {
                    // Only threat moves that end next to the woman are tested.
                    if (piecesDistance(ow.position, m.position) <= 1)
                    {
                        psable.Add(m);
                    }
                }
                foreach (var m in psable)
                {
                    bool _checkmate = true;
                    // Trial move of the threatening man; its undo record is pushed right after.
                    movePiece(pc2, m, true);

                    redoCellObjects.Add(new RedoCellObject(m, pc2));
                    setCursorWoman(ow.position);

                    foreach (var m2 in movableCellList)
                    {
                        // The woman is trapped only if each of her targets is next to a player
                        // man; a safe target clears _checkmate.
                        if (opponentCheckmateCheck(m2, playerMan) == false)
                        {
                            _checkmate = false;
                            break;
                        }
                    }
                    //あそんでいるOMで脅威を消せるか確認する
                    if (_checkmate == true)
                    {
                        // Tries each opponent man's moves to find one that reopens a safe square
                        // for the woman.
                        foreach (BoardGameCellScript om in opMen)
                        {
                            setCursorMan(om.position, TurnType.Opponent);

                            // Copied before any trial move, since movePiece clears
                            // movableCellList.
                            List<BoardGameCellScript> mrCell = new List<BoardGameCellScript>();
                            foreach (var mc in movableCellList)
                            {
                                // Skips the threatening man's starting cell, which the trial move
                                // just emptied.
                                if (mc == pc2)
                                //脅威とOWの間にいるコマは外す
                                {
                                    Debug.Log("escape kariidou jogai!");
                                }
                                else
                                {
                                    mrCell.Add(mc);
                                }
                            }

                            foreach (var mr in mrCell)
                            {
                                Debug.Log("Opponent escape check!" + om.position + " / " + mr.position);
                                bool _stillCheckmate = true;
                                // Second trial move on top of the threat's move; the stack now
                                // holds two records.
                                movePiece(om, mr, true);

                                redoCellObjects.Add(new RedoCellObject(mr, om));
                                setCursorWoman(ow.position);

                                foreach (var m2 in movableCellList)
                                {
                                    Debug.Log("checkmate OW can:" + m2.position);
                                    if (opponentCheckmateCheck(m2, playerMan) == false)
                                    {
                                        _stillCheckmate = false;
                                        break;
                                    }
                                }
                                // A safe square exists for the woman after this man's move.
                                if (_stillCheckmate == false)
                                {
                                    Debug.Log("Opponent escape checkmate!" + om.position + " / " + mr.position);
                                    // Undoes both trial moves, the man's and the threat's, so the
                                    // real move below starts from the true board.
                                    redoPiece(2);
                                    // Real move of the helping man.
                                    movePiece(om, mr);
                                    endOpponentTurn();
                                    yield break;
                                }
                                // Only the man's trial is undone; the threat's stays on for the
                                // next target.
                                redoPiece();
                            }
                        }

                    }
                    // Undoes the threat's trial move before the last resort below.
                    redoPiece();

                    //最後の手段---脅威のコマを逃がす
                    if (_checkmate == true)
                    {
                        // Computed on the real board, since all trials are undone by now.
                        setCursorWoman(ow.position);
                        foreach (var m2 in movableCellList)
                        {
                            Debug.Log("LastChance:" + m2.position);
                            if (opponentCheckmateCheck(m2, playerMan) == false)
                            {
                                //脅威を逃がす
                                movePiece(ow, m2);
                                // Real move of the woman to her first target that no player man
                                // can reach.
                                endOpponentTurn();
                                yield break;
                            }
                        }
                    }
                }
            }
        }
        //---------------------
        //ターン終了も詰みなし

        //まだPMが生きてたら そいつに近づけたい ArrowPMに近づけようとしたい
        if (playerMan.Count > 0)
        {
            // Picks a random opponent man; with no opponent men this index would not exist.
            var _manCell = opponentMan[UnityEngine.Random.Range(0, opponentMan.Count)];

            // Values 4 to 9 out of 0 to 9, so about 60% of the time the man nearest the player
            // woman is used instead.
            if (UnityEngine.Random.Range(0, 10) >= 4)
            {
                int _minDistance = int.MaxValue;
                foreach (var _om in opponentMan)
                {
                    // Chebyshev distance is used here, and on ties the first man found is kept.
                    if (_minDistance > piecesDistance(_om.position, playerWoman[0].position))
                    {
                        _minDistance = piecesDistance(_om.position, playerWoman[0].position);
                        _manCell = _om;
                    }
                }
            }

            setCursorMan(_manCell.position, TurnType.Opponent);

            // Keeps every target that shares the smallest Manhattan distance to the player woman.
            int _minLineDistance = int.MaxValue;
            List<BoardGameCellScript> _listCell = new List<BoardGameCellScript>();
            foreach (var m in movableCellList)
            {
                // Manhattan distance here: a target at (2, 3) with the woman at (4, 4) gives 2 + 1
                // = 3, while Chebyshev would give 2.
                int _lineDistance = piecesDistance(m.position, playerWoman[0].position, true);
                if (_minLineDistance > _lineDistance)
                {
                    _listCell.Clear();
                    _listCell.Add(m);
                    _minLineDistance = _lineDistance;
                }
                else if (_minLineDistance == _lineDistance)
                {
                    _listCell.Add(m);
                }
            }

            // Empty only when the chosen man has no legal target.
            if (_listCell.Count > 0)
            {
                Debug.Log("Opponent Better!");

                //進む前にPWとOWに挟み撃ちできないかチェックしたい
                bool _playerManNear = false;
                foreach (var pm in playerMan)
                {
                    // Checks whether any player man is within two steps of the first opponent
                    // woman.
                    if (piecesDistance(opponentWoman[0].position, pm.position) <= 2)
                    {
                        _playerManNear = true;
                    }
                }

                if (_playerManNear)
                {
                    // Picks the candidate moves that leave the woman the most room, measured as
                    // the sum of distances to her sliding targets.
                    int _maxReach = 0;
                    List<BoardGameCellScript> _bestCells = new List<BoardGameCellScript>();
                    //YourpieceとMywomanが近い状態にする
                    foreach (var m in _listCell)  //移動チェック
                    {
                        // Trial move of the man, undone at the end of each pass.
                        movePiece(_manCell, m, true);
                        redoCellObjects.Add(new RedoCellObject(m, _manCell));
                        setCursorWoman(opponentWoman[0].position);

                        int _reach = 0;
                        foreach (var mc in movableCellList)
                        {
                            _reach += piecesDistance(opponentWoman[0].position, mc.position);
                        }
                        // A strict improvement replaces the best set; an equal score joins it, and
                        // one entry is then drawn at random.
                        if (_maxReach < _reach)
                        {
                            _maxReach = _reach;
                            _bestCells.Clear();
                            _bestCells.Add(m);
                        }
                        else if (_maxReach == _reach)
                        {
                            _bestCells.Add(m);
                        }
                        redoPiece();
                    }

                    // Every pass adds at least one cell because _maxReach starts at 0, so this
                    // holds whenever _listCell is non-empty.
                    if (_bestCells.Count > 0)
                    {
                        movePiece(_manCell, _bestCells[UnityEngine.Random.Range(0, _bestCells.Count)]);
                    }
                    else
                    {
                        movePiece(_manCell, _listCell[UnityEngine.Random.Range(0, _listCell.Count)]);
                    }
                }
                else
                {
                    movePiece(_manCell, _listCell[UnityEngine.Random.Range(0, _listCell.Count)]);
                }
            }
            else
            //Arrowがいない場合---迷子だったらランダムに動く
            {
                setCursorMan(_manCell.position, TurnType.Opponent);
                // Moves to a random target only when the recomputed list has one.
                if (movableCellList.Count > 0) movePiece(_manCell, movableCellList[UnityEngine.Random.Range(0, movableCellList.Count)]);
            }
            endOpponentTurn();
            yield break;
        }
        //---------------------
        //動かす手がない場合はプレイヤーにターンを返す
        turnType = TurnType.Player;
        // Also reached when no player men remain; turnType is assigned directly here instead of
        // through changeTurn.
        opponentTurn = false;
        yield return true;
    }

    //Opponentターン終了時のチェック
    public bool opponentCheckmateCheck(BoardGameCellScript _mc, List<BoardGameCellScript> _pm)
    {
        //PMにより詰む?
        foreach (var p in _pm)
        {
            // True if _mc is within one step (Chebyshev) of any cell in _pm; an empty list gives
            // false.
            if (piecesDistance(_mc.position, p.position) <= 1)
            {
                Debug.Log("CheckMateCheck:CheckMateWomanPosition:" + _mc.position);
                return true;
            }
        }
        return false;
    }

    //盤上の敵-味方のピースをリストに格納
    protected void getPiece()
    {
        // Cones, coins and empty cells go to none of the four lists.
        opponentMan.Clear();
        opponentWoman.Clear();
        playerMan.Clear();
        playerWoman.Clear();

        // foreach over the 2D array visits rows in order and columns within each row.
        foreach (var cell in cells)
        {
            if (cell.pieceScripts != null)
            {
                switch (cell.pieceScripts.pieceType)
                {
                    case PieceType.OpponentMan:
                        opponentMan.Add(cell);
                        break;
                    case PieceType.OpponentWoman:
                        opponentWoman.Add(cell);
                        break;
                    case PieceType.PlayerMan:
                        playerMan.Add(cell);
                        break;
                    case PieceType.PlayerWoman:
                        playerWoman.Add(cell);
                        break;
                }
            }
        }
    }
    //Opponentターン終了
    protected void endOpponentTurn()
    {
        // Does not change a finished game, because changeTurn ignores calls after GameSet.
        changeTurn(TurnType.Player);
        opponentTurn = false;
    }
    //フレイムXとYの距離を取得
    protected int piecesDistance(Vector2Int _f, Vector2Int _t, bool _line = false)
    {
        // Both distances work in any coordinate order because only absolute differences are used.
        var diff = _f - _t;
        int x = Mathf.Abs(diff.x);
        int y = Mathf.Abs(diff.y);

        //直線のみ
        if (_line)
        {
            // Manhattan distance: (1, 1) to (3, 2) gives 2 + 1 = 3.
            return x + y;
        }
        else
        {
            // Chebyshev distance, where a diagonal step counts as 1: (1, 1) to (3, 2) gives 2.
            return Mathf.Max(x, y);//＝距離
        }
    }

    //レイが当たった時
    protected virtual void hitRay(RaycastHit hit, Vector3 mousePosition)
    {

    }
    //レイが当たらない時
    protected virtual void hitReset()
    {

    }
    //左クリックを押した時
    protected virtual void clickLeftButton(RaycastHit hit)
    {
        // Only clicks on objects with a cell component count; other hits are ignored.
        BoardGameCellScript _cell;
        if (hit.collider.gameObject.TryGetComponent<BoardGameCellScript>(out _cell))
        {
            //動かせるフレーム=カーソルがある所をクリックしたらPieceを動かす
            if (select)
            {
                // A move needs a selected piece and a click on one of its listed targets.
                foreach (var m in movableCellList)//移動できるリストを参照
                {
                    if (m == _cell)
                    {
                        select = false;
                        selectPiece = null;

                        // Deselects first, because the move animation starts from the raised
                        // position and ends on the cell, which removes the lift.
                        movePiece(selectCell, _cell);

                        cursorReset();
                        // A winning capture inside movePiece sets GameSet first, so this change is
                        // ignored.
                        changeTurn(TurnType.Opponent);
                        Debug.Log("MovePlayer!");
                        return;
                    }
                }
            }
            //Pieceに当たった時
            if (_cell.pieceScripts != null)
            {
                //違うピースを選択or新規にピースを選択する場合
                if (selectPiece != _cell.pieceScripts)
                {
                    //もし元々のセルを選択している状態でピースを移動していた場合
                    if (select)
                    {
                        // Lowers the piece selected before, so only one piece is raised at a time.
                        selectPiece.gameObject.transform.localPosition -= pickUpPosition;
                        select = false;
                        selectPiece = null;
                    }

                    // Only player pieces can be selected; clicking another occupied cell just
                    // clears the old selection.
                    switch (_cell.pieceScripts.pieceType)
                    {
                        case PieceType.PlayerMan:
                            select = true;
                            Debug.Log("SelectPlayerMan!");
                            selectPiece = _cell.pieceScripts;
                            // Raises the piece by pickUpPosition to show it is selected.
                            selectPiece.gameObject.transform.localPosition += pickUpPosition;
                            selectCell = _cell;
                            setCursorMan(_cell.position);
                            break;
                        case PieceType.PlayerWoman:
                            select = true;
                            selectPiece = _cell.pieceScripts;
                            selectPiece.gameObject.transform.localPosition += pickUpPosition;
                            selectCell = _cell;
                            setCursorWoman(_cell.position);
                            break;
                    }
                }
            }
        }
    }


    //ピースを動かせる場所のカーソルリセット
    //ピースを移動させる
    public void movePiece(BoardGameCellScript _from, BoardGameCellScript _to, bool _test = false)
    {
        // Clears movableCellList and hides every cursor, real or trial, so callers must copy the
        // list first if they need it after the move.
        cursorReset();

        // Real move: checks for a capture, moves the piece, animates it, and rebuilds the piece
        // lists.
        if (_test == false)
        {
            // A capture is read before the move, while _to still holds the captured piece.
            if (_to.pieceScripts != null && _from.pieceScripts != null)
            {
                //送る時
                if (_from.pieceScripts.pieceType == PieceType.OpponentMan && _to.pieceScripts.pieceType == PieceType.PlayerWoman)
                {
                    // An opponent man on the player woman loses the game for the player.
                    Debug.Log("lose...");
                    // GameSet is set before the move, so the turn changes that follow are ignored
                    // and the animation plays the collision sound.
                    changeTurn(TurnType.GameSet);
                    resultBoolGV.setValue(false);
                    gameSetEvent.Invoke();
                }
                if (_from.pieceScripts.pieceType == PieceType.PlayerMan && _to.pieceScripts.pieceType == PieceType.OpponentWoman)
                {
                    Debug.Log("win!");
                    changeTurn(TurnType.GameSet);
                    resultBoolGV.setValue(true);
                    gameSetEvent.Invoke();
                }
            }

            // The captured piece or a coin on _to is only dropped from the cell reference; its
            // scene object is not moved.
            _to.pieceScripts = _from.pieceScripts;
            _from.pieceScripts = null;

            // Animates from the piece's current world position to the target cell's.
            StartCoroutine(pieceMoveCoroutine(_to.pieceScripts.gameObject, _to.pieceScripts.transform.position, _to.transform.position));

            // Keeps the four piece lists in step with the board for the AI's next steps.
            getPiece();
        }
        else
        {
            // A trial move swaps the two cells, so its undo puts back a coin it stood on.
            PieceScripts _piece = _to.pieceScripts;
            _to.pieceScripts = _from.pieceScripts;
            _from.pieceScripts = _piece;
            // Trial moves also refresh the lists, so the scoring code sees the tried position.
            getPiece();
        }
    }
    //Redo
    protected void redoPiece(int num = 1)
    {
        // Undoes num records from the top of the stack; stops quietly if the stack runs out.
        for (int i = 0; i < num; i++)
        {
            if (redoCellObjects.Count > 0)
            {
                Debug.Log("Redo:" + redoCellObjects.Count);
                // Swapping back reverses the trial swap exactly, whatever each cell held before.
                movePiece(redoCellObjects[redoCellObjects.Count - 1].to, redoCellObjects[redoCellObjects.Count - 1].from, true);
                redoCellObjects.RemoveAt(redoCellObjects.Count - 1);
            }
        }
    }
    /// <summary>
    /// Empties the target list and parks every cursor at world (0, -1, 0).
    /// </summary>
    public void cursorReset()
    {
        movableCellList.Clear();
        for (int i = 0; i < cursors.Length; i++)
        {
            // Every cursor is moved, in use or not.
            cursors[i].transform.position = new Vector3(0, -1, 0);
        }
    }
    //動かせる場所のカーソル表示
    protected void setCursorMan(Vector2Int _v, TurnType turnType = TurnType.Player)
    {
        // The turnType parameter shadows the field, so callers choose whose capture rules apply;
        // it defaults to Player.
        cursorReset();
        // Here x holds the row and y the column, the reverse of cell.position, which matches
        // cells[x, y] below.
        Vector2Int[] _all = {
                new Vector2Int(_v.y - 1, _v.x - 1),
                new Vector2Int(_v.y - 1, _v.x),
                new Vector2Int(_v.y - 1, _v.x + 1),
                new Vector2Int(_v.y , _v.x - 1),
                new Vector2Int(_v.y , _v.x + 1),
                new Vector2Int(_v.y + 1, _v.x - 1),
                new Vector2Int(_v.y + 1, _v.x),
                new Vector2Int(_v.y + 1, _v.x + 1)
            };
        // Orthogonal neighbours only, used when disableAngle is set.
        Vector2Int[] _line = {
                new Vector2Int(_v.y - 1, _v.x),
                new Vector2Int(_v.y, _v.x - 1),
                new Vector2Int(_v.y, _v.x + 1),
                new Vector2Int(_v.y + 1, _v.x)
            };
        Vector2Int[] _a = (disableAngle) ? _line : _all;
        for (int i = 0; i < _a.Length; i++)
        {
            // y is checked against the column count and x against the row count; for a man in a
            // corner, only three of the eight neighbours pass.
            if (_a[i].y >= 0 && _a[i].y < cells.GetLength(1))
            {
                if (_a[i].x >= 0 && _a[i].x < cells.GetLength(0))
                {
                    var cell = cells[_a[i].x, _a[i].y];
                    // Empty cells and coins are always valid targets.
                    if (cell.pieceScripts == null || cell.pieceScripts.pieceType == PieceType.Coin)//何もない場所 or コイン
                    {
                        movableCellList.Add(cell);//リストに格納
                    }
                    //ターンごとに攻撃できる場所を変更する
                    else
                    {
                        // A man may also land on the enemy woman: the opponent woman on Player
                        // turns, the player woman on Opponent turns.
                        switch (turnType)
                        {
                            case TurnType.Player:
                                if (cell.pieceScripts.pieceType == PieceType.OpponentWoman)//敵の女であれば攻撃できる場所
                                    movableCellList.Add(cell);//リストに格納
                                break;
                            case TurnType.Opponent:
                                if (cell.pieceScripts.pieceType == PieceType.PlayerWoman)//味方の女であれば攻撃できる場所
                                    movableCellList.Add(cell);//リストに格納
                                break;
                        }
                    }
                }
            }
        }
        setCursor();
    }
    //女の子の移動後セットの範囲を表示
    protected void setCursorWoman(Vector2Int _v)
    {
        // The woman slides in eight directions through empty and coin cells and may only take the
        // last open cell in each direction, so she adds at most eight targets and never captures.
        cursorReset();

        BoardGameCellScript _c = null;

        // Left along the row; each open cell replaces _c, so the farthest one before a blocking
        // piece or the edge is kept.
        for (int i = _v.x - 1; i >= 0; i--)
        {
            // Any piece other than a coin blocks, own or enemy.
            if (cells[_v.y, i].pieceScripts != null && cells[_v.y, i].pieceScripts.pieceType != PieceType.Coin)
            {
                break;
            }
            else
            {
                _c = cells[_v.y, i];
            }
        }
        // Nothing is added for a direction that is blocked at once or starts at the edge.
        if (_c != null)
        { movableCellList.Add(_c); }

        //右
        _c = null;
        for (int i = _v.x + 1; i < cells.GetLength(1); i++)
        {
            if (cells[_v.y, i].pieceScripts != null && cells[_v.y, i].pieceScripts.pieceType != PieceType.Coin)//何かしらがあったら
            {
                break;
            }
            else
            {
                _c = cells[_v.y, i];
            }
        }
        if (_c != null)
        { movableCellList.Add(_c); }

        //上
        _c = null;
        for (int i = _v.y - 1; i >= 0; i--)
        {
            if (cells[i, _v.x].pieceScripts != null && cells[i, _v.x].pieceScripts.pieceType != PieceType.Coin)//何かしらがあったら
            {
                break;
            }
            else
            {
                _c = cells[i, _v.x];
            }
        }
        if (_c != null)
        { movableCellList.Add(_c); }

        //下
        _c = null;
        for (int i = _v.y + 1; i < cells.GetLength(0); i++)
        {
            if (cells[i, _v.x].pieceScripts != null && cells[i, _v.x].pieceScripts.pieceType != PieceType.Coin)//何かしらがあったら
            {
                break;
            }
            else
            {
                _c = cells[i, _v.x];
                Debug.Log("hoge:" + _v.x + "/" + i);
            }
        }
        if (_c != null)
        { movableCellList.Add(_c); }

        //右下
        _c = null;
        // The diagonal loops have no loop condition; the bound checks inside come first, so a cell
        // is read only after its indices are known to be in range.
        for (int x = _v.x + 1, y = _v.y + 1; ; x++, y++)
        {
            if (y >= cells.GetLength(0) || x >= cells.GetLength(1)
                || (cells[y, x].pieceScripts != null && cells[y, x].pieceScripts.pieceType != PieceType.Coin))//何かしらがあったら
            {
                break;
            }
            else
            {
                _c = cells[y, x];
            }
        }
        if (_c != null)
        { movableCellList.Add(_c); }

        //左下
        _c = null;
        for (int x = _v.x - 1, y = _v.y + 1; ; x--, y++)
        {
            if (y >= cells.GetLength(0) || x < 0 || (cells[y, x].pieceScripts != null && cells[y, x].pieceScripts.pieceType != PieceType.Coin))//何かしらがあったら
            {
                break;
            }
            else
            {
                _c = cells[y, x];
            }
        }
        if (_c != null)
        { movableCellList.Add(_c); }

        //左上
        _c = null;
        for (int x = _v.x - 1, y = _v.y - 1; ; x--, y--)
        {
            if (y < 0 || x < 0 || (cells[y, x].pieceScripts != null && cells[y, x].pieceScripts.pieceType != PieceType.Coin))//何かしらがあったら
            {
                break;
            }

            else
            {
                _c = cells[y, x];
            }
        }
        if (_c != null)
        { movableCellList.Add(_c); }

        //右上
        _c = null;
        for (int x = _v.x + 1, y = _v.y - 1; ; x++, y--)
        {
            if (y < 0 || x >= cells.GetLength(1) || (cells[y, x].pieceScripts != null && cells[y, x].pieceScripts.pieceType != PieceType.Coin))//何かしらがあったら
            {
                break;
            }
            else
            {
                _c = cells[y, x];
            }
        }
        if (_c != null)
        { movableCellList.Add(_c); }
        // Needs at least as many cursor objects as targets found, up to eight.
        setCursor();
    }
    //カーソルの場所を変える
    protected void setCursor()
    {
        // Cursor i marks target i, so cursors and list entries match by index.
        for (int i = 0; i < movableCellList.Count; i++)
        {
            cursors[i].transform.position = movableCellList[i].transform.position;
        }
    }

    private IEnumerator pieceMoveCoroutine(GameObject _object, Vector3 _fromPosition, Vector3 _toPosition)
    {
        //移動
        float _time = 0.3f;
        float _timeWork = 0f;

        while (_timeWork < _time)
        {
            // Clamping makes the last frame reach exactly 0.3 seconds, so the piece lands exactly
            // on the target.
            _timeWork = Mathf.Clamp(_timeWork + Time.deltaTime, 0, _time);
            // Cubic ease-in-out between the two positions over 0.3 seconds.
            _object.transform.position = EasingVector3.CubicInOut(_timeWork, _time, _fromPosition, _toPosition);
            yield return null;
        }

        //配置击ち"

        if (putClip != null)
        {
            // The drop sound plays at the target only after the animation ends, with a random
            // value from 0.8 to 1 in its last argument.
            AudioManager.Instance.playSE(putClip, _toPosition, 0.8f, 1f, UnityEngine.Random.Range(0.8f, 1f));
        }

        //詰み
        if (turnType == TurnType.GameSet)
        {
            // A move that ended the game also plays the collision sound, since movePiece set
            // GameSet before this coroutine reached this point.
            if (collisionClip != null)
            {
                AudioManager.Instance.playSE(collisionClip, _toPosition, 1f, 1f,
                     UnityEngine.Random.Range(0.8f, 1f));
            }
        }

        // The yielded value only ends the coroutine.
        yield return true;
    }
}
