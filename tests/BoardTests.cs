/*
 * Tests drive a BoardGameManager on a seven-by-six grid the way a player would. Board builds the
 * camera, cell prefab, cursors, turn images and global variables, then runs one frame so the cells
 * are laid out. Put supplies piece entries, and ClickCell projects a cell onto the screen and
 * clicks it. Assertions read back cells, piece positions, visible cursors, turn images, the win
 * text, the result variable and the start and set events recorded in calls. Opponent turns are
 * made repeatable by seeding Random before the board is built.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Piece = BoardGameManager.PieceType;

/// <summary>The board game played through the mouse on a board seen from above.</summary>
public class BoardTests : Play
{
    /// <summary>
    /// Set by Board; Cell, ClickCell and Cursors all read its cells grid, so Board must run before
    /// any of them.
    /// </summary>
    BoardGameManager manager;
    /// <summary>
    /// The eight cursor objects handed to the manager; Cursors reads their positions to learn which
    /// moves are shown.
    /// </summary>
    GameObject[] cursors;
    /// <summary>
    /// Which of these two is active tells whose turn it is.
    /// </summary>
    GameObject playerTurn, opponentTurn;
    TextMeshProUGUI winText;
    /// <summary>
    /// Expected true after the player reaches the opponent woman and false after the player woman
    /// is taken.
    /// </summary>
    GlobalVariableBoolScriptableObject result;
    /// <summary>
    /// Wins starts at 3 on every board; gameType holds the type argument given to Board.
    /// </summary>
    GlobalVariableIntScriptableObject wins, gameType;
    /// <summary>
    /// Caches one PieceScripts per name, so a name used twice, like PW in Standard and in the easy
    /// list, is the same object the assertions compare against; it must be cleared whenever
    /// Host.Reset starts a new board.
    /// </summary>
    readonly Dictionary<string, PieceScripts> pieces = new Dictionary<string, PieceScripts>();

    /// <summary>
    /// Builds one piece entry as an anonymous object whose member names match the manager's layout
    /// fields: the cached piece, its (column, row) cell, and the randomLine and disable flags. With
    /// randomLine the first test expects the piece somewhere in its row; with disable it expects
    /// the cell left empty.
    /// </summary>
    object Put(string name, Piece type, int column, int row, bool randomLine = false, bool disable = false)
    {
        // Only the first call for a name creates the piece, so its type is fixed by that first
        // call.
        if (!pieces.ContainsKey(name)) pieces[name] = Host.Add<PieceScripts>(new GameObject(name), new { pieceType = type });
        return new { pieceObject = pieces[name], position = new Vector2Int(column, row), randomLine, disable };
    }

    /// <summary>The board, its cell prefab, cursors, turn images, texts and variables; the camera above.</summary>
    void Board(object[] layout, int type = 0, object[] easy = null)
    {
        // The camera sits 0.5 above the board looking straight down and is tagged MainCamera, so
        // Camera.main in ClickCell can project cell positions onto the screen.
        GameObject eye = Host.Object("Eye", null, new Vector3(0, 0.5f, 0));
        eye.tag = "MainCamera";
        eye.transform.rotation = Quaternion.Euler(90, 0, 0);
        Host.Add<Camera>(eye);
        // Every laid cell comes from this prefab; the box collider covering the cell is what a
        // click hits.
        GameObject cell = Host.Prefab("Cell");
        Host.Add<BoxCollider>(cell, new { size = new Vector3(0.03f, 0.01f, 0.03f) });
        Host.Add<BoardGameCellScript>(cell);
        // Eight cursors are enough for the largest set of moves any test checks: the woman's eight
        // moves in the third test.
        cursors = Enumerable.Range(0, 8).Select(i => new GameObject("Cursor" + i)).ToArray();
        playerTurn = new GameObject("PlayerTurn");
        opponentTurn = new GameObject("OpponentTurn");
        winText = Host.Add<TextMeshProUGUI>(new GameObject("Wins"));
        result = Host.Asset<GlobalVariableBoolScriptableObject>("Result");
        wins = Host.Asset<GlobalVariableIntScriptableObject>("Wins", new { initialValue = 3 });
        // Type 2, as the first test shows, makes the manager place easyPieceObjects instead of the
        // default layout.
        gameType = Host.Asset<GlobalVariableIntScriptableObject>("GameType", new { initialValue = type });
        manager = Host.Add<BoardGameManager>(new GameObject("BoardGame"), new
        {
            boardObject = new GameObject("Board"), boardStartPosition = new Vector3(0.075f, 0, -0.09f), cellPrefab = cell, cursors,
            defaultPieceObjects = layout, easyPieceObjects = easy ?? new object[0], gameTypeInt = gameType,
            putClip = ExampleScene.Clip("put", 0.2f), collisionClip = ExampleScene.Clip("crash", 0.5f), pickUpPosition = new Vector3(0, 0.01f, 0),
            playerTurnImage = playerTurn, opponentTurnImage = opponentTurn, winCountTMP = winText, resultBoolGV = result, winCountGV = wins,
        });
        // The events are filled in before the listeners are added, so each start and game-set call
        // lands in calls as "start" and "set".
        Host.Fill(manager, new { gameStartEvent = new UnityEngine.Events.UnityEvent(), gameSetEvent = new UnityEngine.Events.UnityEvent() });
        Field<UnityEngine.Events.UnityEvent>(manager, "gameStartEvent").AddListener(() => calls.Add("start"));
        Field<UnityEngine.Events.UnityEvent>(manager, "gameSetEvent").AddListener(() => calls.Add("set"));
        // One frame lets the manager lay out the cells and pieces before a test looks at them.
        Host.Frame();
    }

    /// <summary>
    /// The cells array is indexed row first, so the (column, row) order used by the tests is
    /// swapped here.
    /// </summary>
    BoardGameCellScript Cell(int column, int row) => manager.cells[row, column];

    /// <summary>
    /// Clicks the screen point under a cell's centre, then advances one frame so the manager
    /// handles the click before the next assertion.
    /// </summary>
    void ClickCell(int column, int row)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(Cell(column, row).transform.position);
        Host.Click(p.x, p.y);
        Host.Frame();
    }

    /// <summary>The cells the cursors stand on, as (column, row).</summary>
    List<(int, int)> Cursors() => cursors.Where(c => c.transform.position.y > -0.5f)
        .Select(c => manager.cells.Cast<BoardGameCellScript>().First(x => x.transform.position == c.transform.position).position)
        .Select(v => (v.x, v.y)).OrderBy(v => v).ToList();

    /// <summary>
    /// Three pieces a side: each woman in column 3 between two men, the player's on row 5 and the
    /// opponent's on row 0. Each call builds a fresh array, but Put returns the cached pieces.
    /// </summary>
    object[] Standard => new[]
    {
        Put("PW", Piece.PlayerWoman, 3, 5), Put("PM1", Piece.PlayerMan, 2, 5), Put("PM2", Piece.PlayerMan, 4, 5),
        Put("OW", Piece.OpponentWoman, 3, 0), Put("OM1", Piece.OpponentMan, 2, 0), Put("OM2", Piece.OpponentMan, 4, 0),
    };

    [Fact]
    public void StartLaysTheCellsPlacesThePiecesOfTheChosenGameAndShowsTheWins()
    {
        // Seeds Random so the opponent woman's random cell in row 1 is the same on every run.
        Random.InitState(3);
        object[] easy = { Put("PW", Piece.PlayerWoman, 3, 5), Put("OW", Piece.OpponentWoman, 0, 1, randomLine: true), Put("Coin", Piece.Coin, 6, 2, disable: true) };
        Board(Standard, type: 2, easy: easy);
        // Seven columns by six rows give 42 cells under the board object.
        Assert.Equal(42, Field<GameObject>(manager, "boardObject").transform.childCount);
        Assert.Equal(new Vector2Int(6, 2), Cell(6, 2).position);
        Assert.True(Cell(6, 2).transform.localPosition == new Vector3(0.075f - 0.06f, 0, -0.09f + 0.18f));
        Assert.Same(pieces["PW"], Cell(3, 5).pieceScripts);
        Assert.True(pieces["PW"].transform.position == Cell(3, 5).transform.position);
        // Exactly one cell of row 1 holds the opponent woman, wherever the random line put her.
        Assert.Single(Enumerable.Range(0, 7), c => Cell(c, 1).pieceScripts == pieces["OW"]);
        // Neither the disabled coin nor the default layout's man at (2,5) is placed in the easy
        // game.
        Assert.Null(Cell(6, 2).pieceScripts);
        Assert.Null(Cell(2, 5).pieceScripts);
        // The wins value 3 is shown as x followed by two digits.
        Assert.Equal("x03", winText.text);
        // startGame(0) gives the first turn to the player, raises the start event and shows only
        // the player's turn image.
        manager.startGame(0);
        Host.Frame();
        Assert.Equal(new[] { "start" }, calls);
        Assert.True(playerTurn.activeSelf && !opponentTurn.activeSelf);
    }

    [Fact]
    public void APlayerPieceIsLiftedShowsItsMovesAndMovesOnAClick()
    {
        Board(Standard);
        manager.startGame(0);
        // Clicking a player man lifts him by pickUpPosition and shows his free neighbours. (3,5)
        // holds his own woman and row 5 is the bottom row, so four cells remain.
        ClickCell(2, 5);
        Assert.True(pieces["PM1"].transform.position == Cell(2, 5).transform.position + new Vector3(0, 0.01f, 0));
        Assert.Equal(new List<(int, int)> { (1, 4), (1, 5), (2, 4), (3, 4) }, Cursors());
        ClickCell(2, 0);
        ClickCell(2, 0);
        // Picking the woman puts the man back down at cell height.
        ClickCell(3, 5);
        Assert.True(pieces["PM1"].transform.position == Cell(2, 5).transform.position);
        // The woman slides to the farthest free cell on each line. Going up she stops at (3,1)
        // under the opponent woman, both upper diagonals run to the edge at (0,2) and (6,2), and
        // her own men block left and right.
        Assert.Equal(new List<(int, int)> { (0, 2), (3, 1), (6, 2) }, Cursors());
        // The cell records the woman at once, while her transform takes about 0.35 seconds to
        // arrive; then the put sound has played and the turn has passed.
        ClickCell(3, 1);
        Assert.Same(pieces["PW"], Cell(3, 1).pieceScripts);
        Host.Run(0.35f);
        Assert.True(pieces["PW"].transform.position == Cell(3, 1).transform.position);
        Assert.Contains("[sound] plays put", Log);
        Assert.True(opponentTurn.activeSelf && !playerTurn.activeSelf);
    }

    [Fact]
    public void MenMoveToFreeCoinOrEnemyWomanNeighboursAndWomenSlideOverCoinsToTheFarthestCell()
    {
        Board(new[]
        {
            Put("PM", Piece.PlayerMan, 0, 0), Put("OW", Piece.OpponentWoman, 1, 0), Put("OM", Piece.OpponentMan, 0, 1), Put("Coin", Piece.Coin, 1, 1),
            Put("PW", Piece.PlayerWoman, 4, 4), Put("Coin2", Piece.Coin, 5, 4), Put("Cone", Piece.Cone, 4, 2),
        });
        manager.startGame(0);
        // The man at (0,0) may take the enemy woman at (1,0) or the coin at (1,1), but not the
        // enemy man at (0,1).
        ClickCell(0, 0);
        Assert.Equal(new List<(int, int)> { (1, 0), (1, 1) }, Cursors());
        // The woman at (4,4) passes over the coin at (5,4) to reach (6,4), stops on (4,3) below
        // the cone at (4,2), and stops at (1,1) before her own man at (0,0).
        ClickCell(4, 4);
        Assert.Equal(new List<(int, int)> { (0, 4), (1, 1), (3, 5), (4, 3), (4, 5), (5, 5), (6, 2), (6, 4) }, Cursors());
        // With disableAngle set, the diagonal (1,1) is dropped and only the straight move remains.
        Host.Fill(manager, new { disableAngle = true });
        ClickCell(0, 0);
        Assert.Equal(new List<(int, int)> { (1, 0) }, Cursors());
    }

    [Fact]
    public void ReachingTheOpponentWomanWinsAndEndsTheTurns()
    {
        // An extra player man directly below the opponent woman can step onto her.
        Board(Standard.Concat(new[] { Put("PM3", Piece.PlayerMan, 3, 1) }).ToArray());
        manager.startGame(0);
        ClickCell(3, 1);
        ClickCell(3, 0);
        // After the move come a true result, the set event, the crash sound and the GameSet turn
        // state.
        Host.Run(1);
        Assert.True(result.value);
        Assert.Equal(new[] { "start", "set" }, calls);
        Assert.Contains("[sound] plays crash", Log);
        Assert.Equal(BoardGameManager.TurnType.GameSet, Field<BoardGameManager.TurnType>(manager, "turnType"));
        // Two more seconds pass with no opponent move once the game is set.
        Host.Run(2);
        Assert.True(Cell(2, 0).pieceScripts == pieces["OM1"] && Cell(4, 0).pieceScripts == pieces["OM2"]);
    }

    [Fact]
    public void TheOpponentTakesThePlayerWomanWhenItCanAndTheGameIsLost()
    {
        // Seed 1 makes the opponent's choice repeatable; its man at (4,4) is a diagonal neighbour
        // of the player woman at (3,5).
        Random.InitState(1);
        Board(new[] { Put("PW", Piece.PlayerWoman, 3, 5), Put("PM", Piece.PlayerMan, 0, 5), Put("OW", Piece.OpponentWoman, 3, 0), Put("OM", Piece.OpponentMan, 4, 4) });
        manager.startGame(0);
        // A move that doesn't touch the woman hands the turn over; the opponent then takes her,
        // the result is false and the player's turn never comes back.
        ClickCell(0, 5);
        ClickCell(0, 4);
        Assert.True(Host.RunUntil(() => calls.Contains("set"), 3));
        Assert.Same(pieces["OM"], Cell(3, 5).pieceScripts);
        Assert.False(result.value);
        Assert.False(Host.RunUntil(() => playerTurn.activeSelf, 1));
    }

    [Fact]
    public void TheOpponentMovesAndGivesTheTurnBackOrGivesItBackWithNoMove()
    {
        // Seed 7 fixes which opponent piece moves; the check below only needs the three not to be
        // all on their start cells.
        Random.InitState(7);
        Board(Standard);
        manager.startGame(0);
        ClickCell(2, 5);
        ClickCell(2, 4);
        Assert.True(Host.RunUntil(() => opponentTurn.activeSelf, 1));
        Assert.True(Host.RunUntil(() => playerTurn.activeSelf, 3));
        Assert.False(Cell(3, 0).pieceScripts == pieces["OW"] && Cell(2, 0).pieceScripts == pieces["OM1"] && Cell(4, 0).pieceScripts == pieces["OM2"]);

        // Host.Reset starts a new board, and pieces is cleared with it so Put builds new objects
        // instead of returning ones from the previous board.
        Host.Reset();
        pieces.Clear();
        Board(new[] { Put("PW", Piece.PlayerWoman, 3, 5), Put("OW", Piece.OpponentWoman, 3, 0) });
        // startGame(1) gives the first turn to the opponent; with only a woman, she stays on (3,0)
        // and the turn comes back.
        manager.startGame(1);
        Assert.True(Host.RunUntil(() => opponentTurn.activeSelf, 1));
        Assert.True(Host.RunUntil(() => playerTurn.activeSelf, 3));
        Assert.Same(pieces["OW"], Cell(3, 0).pieceScripts);

        // The player's man steps up from the corner, then the opponent answers.
        void ManStepsThenTheOpponent(System.Func<object[]> opponents)
        {
            Host.Reset();
            pieces.Clear();
            // The player woman and a man in the bottom-right corner are joined by whatever layout
            // each case passes in.
            Board(new[] { Put("PW", Piece.PlayerWoman, 3, 5), Put("PM", Piece.PlayerMan, 6, 5) }.Concat(opponents()).ToArray());
            manager.startGame(0);
            ClickCell(6, 5);
            ClickCell(6, 4);
            Assert.True(Host.RunUntil(() => opponentTurn.activeSelf, 1));
            Assert.True(Host.RunUntil(() => playerTurn.activeSelf, 3));
        }

        // The opponent's men try moves and take them back; a coin they tried stays on the board.
        ManStepsThenTheOpponent(() => new[] { Put("OW", Piece.OpponentWoman, 0, 0), Put("OM", Piece.OpponentMan, 3, 3), Put("Coin", Piece.Coin, 2, 4) });
        Assert.Same(pieces["Coin"], Cell(2, 4).pieceScripts);

        // A man with no free cell around him gives the turn back without a move.
        ManStepsThenTheOpponent(() => new[] { Put("OW", Piece.OpponentWoman, 6, 0), Put("OM", Piece.OpponentMan, 0, 0),
            Put("Cone1", Piece.Cone, 1, 0), Put("Cone2", Piece.Cone, 0, 1), Put("Cone3", Piece.Cone, 1, 1) });
        // (1,0), (0,1) and (1,1) are the only neighbours of (0,0), and each of them holds a cone.
        Assert.Same(pieces["OM"], Cell(0, 0).pieceScripts);
    }

    [Fact]
    public void WinCountButtonsUnlockAtTheirCountAndThePanelRefreshes()
    {
        // Wins starts at 5, so the button needing 5 unlocks and the one needing 10 stays locked.
        var count = Host.Asset<GlobalVariableIntScriptableObject>("Wins", new { initialValue = 5 });
        TextMeshProUGUI shown = Host.Add<TextMeshProUGUI>(new GameObject("Count"));
        GameObject counter = new GameObject("Counter");
        // The counter is inactive while its fields are filled and is turned on afterwards; the
        // count text is checked once it is active.
        counter.SetActive(false);
        Host.Add<WinCountTMPScript>(counter, new { winCountTMP = shown, countGV = count });
        counter.SetActive(true);
        Assert.Equal("x05", shown.text);

        // Builds a non-interactable button with a lock image and a child text for its needed
        // count, wired to the win variable.
        HButtonScript Unlock(int need, out Button button, out GameObject lockImage)
        {
            GameObject go = new GameObject("Need" + need);
            button = Host.Add<Button>(go, new { m_Interactable = false });
            lockImage = Host.Object("Lock", go.transform);
            return Host.Add<HButtonScript>(go, new { button, lockImage, needWinCount = need, winCountGV = count, countTMP = Host.Add<TextMeshProUGUI>(Host.Object("Need", go.transform)) });
        }
        HButtonScript five = Unlock(5, out Button fiveButton, out GameObject fiveLock), ten = Unlock(10, out Button tenButton, out GameObject tenLock);
        // Each button shows its needed count in the same x-and-two-digits form.
        Assert.Equal("x10", ten.GetComponentInChildren<TextMeshProUGUI>().text);
        GameObject panel = new GameObject("Panel");
        TextMeshProUGUI total = Host.Add<TextMeshProUGUI>(new GameObject("Total"));
        var hpanel = Host.Add<HpanelScript>(panel, new { winCountGV = count, hButtonScripts = new[] { five, ten }, countTMP = total });
        // The CanvasGroup is read from the panel after HpanelScript is added; alpha is zeroed so
        // the fade-in can be measured.
        CanvasGroup group = panel.GetComponent<CanvasGroup>();
        group.alpha = 0;
        // toggle(true) unlocks the buttons and makes the group interactable at once, while alpha
        // and the button scale (from 0.8) animate over about half a second.
        hpanel.toggle(true);
        Assert.True(fiveButton.interactable && !fiveLock.activeSelf);
        Assert.True(!tenButton.interactable && tenLock.activeSelf);
        Assert.Equal("x05", total.text);
        Assert.True(group.interactable);
        Assert.True(five.transform.localScale == new Vector3(0.8f, 0.8f, 0));
        Host.Run(0.6f);
        Assert.Equal(1, group.alpha);
        // Scale x is compared to 1 with a precision of one decimal place.
        Assert.Equal(1, five.transform.localScale.x, 1);
        // toggle(false) fades the group back to 0 and takes away interaction.
        hpanel.toggle(false);
        Host.Run(0.6f);
        Assert.Equal(0, group.alpha);
        Assert.False(group.interactable);
    }
}
