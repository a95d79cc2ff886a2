/*
 * Registers one builder per scene name with Host, and each builder lays out its scene's hierarchy
 * through the Build helpers. Objects are created by path and given components and sprites, and
 * their buttons, input fields and dropdowns are bound to the handlers of the scene's controlling
 * script. Objects that scripts need later are read back with Go after they are filled; Go returns
 * the same object even after Hidden has deactivated it. Panels are hidden either by deactivation
 * or by zero scale, and zero scale keeps them active and so reachable by GameObject.Find.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The game's scenes, built in code: every object a script finds by name, tag, child index or
/// inspector field, and every handler bound to its button, input field or dropdown. Art is blank
/// placeholder sprites named after their role.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Color order used throughout: indices 0 to 3 are Blue, Red, Green and Yellow, and several
    /// loops derive positions and handler indices from it.
    /// </summary>
    static readonly string[] colors = { "Blue", "Red", "Green", "Yellow" };

    public static void RegisterAll()
    {
        Host.RegisterScene("Splash", Splash);
        Host.RegisterScene("Start", Start);
        Host.RegisterScene("LM_Choose_Players", ChoosePlayers);
        Host.RegisterScene("Local_Multiplayer", LocalMultiplayer);
        Host.RegisterScene("Start_Snake_Ladder", StartSnakeLadder);
        Host.RegisterScene("SL_LM_Choose_Players", SnakeLadderChoosePlayers);
        // This scene name is registered with a builder that creates nothing.
        Host.RegisterScene("SL_Local_Multiplayer", () => { });
    }

    static void Splash()
    {
        MainCamera();
        // The GlobalUtility root carries the sound manager with its own AudioSource and named
        // clips. The GlobalUtility script is linked to that sound manager and to the social and FB
        // managers on the same object.
        GameObject global = Go("GlobalUtility");
        SoundManager sound = Add<SoundManager>("GlobalUtility");
        sound.audioSource = Add<AudioSource>("GlobalUtility");
        sound.buttonClick = new AudioClip("button click");
        sound.diceRoll = new AudioClip("dice roll");
        sound.newGameStarts = new AudioClip("new game starts");
        sound.pieceMoved = new AudioClip("piece moved");
        sound.landedOnSafePlace = new AudioClip("landed on safe place");
        sound.reachedHome = new AudioClip("reached home");
        sound.goBackToHomeAfterKilled = new AudioClip("go back to home after killed");
        sound.celebrateOnGameComplete = new AudioClip("celebrate on game complete");
        GlobalUtility utility = Add<GlobalUtility>("GlobalUtility");
        utility.soundManager = sound;
        utility.socialManager = Add<SocialManager>("GlobalUtility");
        utility.fBManager = Add<FBManager>("GlobalUtility");
        Add<SplashScreen>("Splash Screen");
        Img("Canvas/Logo", "logo");
    }

    /// <summary>Panels the Ludo and the Snake &amp; Ladder menus share.</summary>
    class Menu
    {
        public UnityAction back, play, purchase, createRoom, joinRoom, shareRoom;
    }

    /// <summary>
    /// Builds the online room, matchmaking, private room and shop panels, all hidden when done.
    /// With fourPlayers true, both "Online 2 Players" and "Online 4 Players" are made; otherwise
    /// only the 2-player panel exists, so a caller asking Go for the 4-player panel would get a new
    /// empty object.
    /// </summary>
    static void OnlinePanels(Menu menu, bool fourPlayers)
    {
        Go("Canvas/Online Room Select");
        Txt("Canvas/Online Room Select/Coins", "0");
        // All four entry rooms call the same play handler; the amounts appear only in each room's
        // Entry Amount text.
        foreach (int entry in new[] { 100, 500, 1000, 5000 })
        {
            Btn("Canvas/Online Room Select/Room " + entry, menu.play);
            Txt("Canvas/Online Room Select/Room " + entry + "/Entry Amount", "Entry : " + entry);
        }
        Btn("Canvas/Online Room Select/Back", menu.back);
        Hidden("Canvas/Online Room Select");

        foreach (int players in fourPlayers ? new[] { 2, 4 } : new[] { 2 })
        {
            string panel = "Canvas/Online " + players + " Players";
            Img(panel + "/Me", "avatar 1");
            Txt(panel + "/Me/Name", "");
            // Opponent slots run from P1 to P(players - 1): two players give P1 only, and four
            // give P1 to P3. Each slot is animated over avatar 1 to avatar 6.
            for (int i = 1; i < players; i++)
            {
                Img(panel + "/P" + i, "avatar 1");
                Add<OnlinePlayerFindingAnimation>(panel + "/P" + i).allAvatars = Sprites("avatar", 6);
                Txt(panel + "/P" + i + "/Name", "Searching");
            }
            Txt(panel + "/Timer/Text", "00 : 60");
            Btn(panel + "/Back", menu.back);
            Hidden(panel);
        }

        Btn("Canvas/Create Or Join Room Panel/Create", menu.createRoom);
        Btn("Canvas/Create Or Join Room Panel/Join", menu.joinRoom);
        Btn("Canvas/Create Or Join Room Panel/Back", menu.back);
        Hidden("Canvas/Create Or Join Room Panel");
        Txt("Canvas/Private Room Response/Data BG/Code", "Room Code : ");
        Btn("Canvas/Private Room Response/Play", menu.joinRoom);
        Btn("Canvas/Private Room Response/Share", menu.shareRoom);
        Btn("Canvas/Private Room Response/Back", menu.back);
        Hidden("Canvas/Private Room Response");
        Input("Canvas/Private Room Join/Room Code");
        Btn("Canvas/Private Room Join/Play", menu.joinRoom);
        Btn("Canvas/Private Room Join/Back", menu.back);
        Hidden("Canvas/Private Room Join");
        // Each coin pack has a label and a Buy button, and all Buy buttons share the purchase
        // handler.
        foreach (int coins in new[] { 1000, 5000, 10000, 50000 })
        {
            Txt("Canvas/Shop/" + coins + "/Label", coins + " coins");
            Btn("Canvas/Shop/" + coins + "/Buy", menu.purchase);
        }
        Btn("Canvas/Shop/Back", menu.back);
        Hidden("Canvas/Shop");
    }

    /// <summary>The main menu's buttons, the exit button and its panel (made hidden by scale).</summary>
    static GameObject MenuButtons(string[] buttons, UnityAction[] handlers, UnityAction back, UnityAction yes, UnityAction no)
    {
        // buttons and handlers are paired by index, so handlers needs at least as many entries as
        // buttons.
        for (int i = 0; i < buttons.Length; i++)
            Btn("Canvas/Menu/" + buttons[i], handlers[i]);
        Btn("Canvas/Back", back);
        Btn("Canvas/Exit Panel/YES", yes);
        Btn("Canvas/Exit Panel/NO", no);
        GameObject exitPanel = Go("Canvas/Exit Panel");
        // Zero scale hides the exit panel but leaves it active, so its YES and NO buttons stay
        // findable by path.
        exitPanel.transform.localScale = Vector3.zero;
        return exitPanel;
    }

    /// <summary>
    /// Binds the ten setting buttons in parameter order, then deactivates the panel; callers read
    /// it back with Go.
    /// </summary>
    static void SettingPanel(UnityAction music, UnityAction sound, UnityAction achievements, UnityAction leaderboard, UnityAction rules, UnityAction close, UnityAction like, UnityAction moreGames, UnityAction privacy, UnityAction email)
    {
        Btn("Canvas/Setting Panel/Music", music);
        Btn("Canvas/Setting Panel/Sound", sound);
        Btn("Canvas/Setting Panel/Achievements", achievements);
        Btn("Canvas/Setting Panel/Leaderboard", leaderboard);
        Btn("Canvas/Setting Panel/Rules", rules);
        Btn("Canvas/Setting Panel/Close", close);
        Btn("Canvas/Setting Panel/Like", like);
        Btn("Canvas/Setting Panel/More Games", moreGames);
        Btn("Canvas/Setting Panel/Privacy", privacy);
        Btn("Canvas/Setting Panel/Email", email);
        Hidden("Canvas/Setting Panel");
    }

    static void Start()
    {
        // The menu script is added to Main Camera before MainCamera() adds Camera and AudioSource;
        // both calls reach the same root object.
        StartMainCamera menu = Add<StartMainCamera>("Main Camera");
        MainCamera();
        menu.canCheckForLatestVersion = true;
        menu.onlineMultiplayerProtectedByTimer = true;
        menu.musicOnSprite = Art("music on"); menu.musicOffSprite = Art("music off");
        menu.soundOnSprite = Art("sound on"); menu.soundOffSprite = Art("sound off");

        Img("Canvas/Top Panel/DP", "avatar 1");
        // Btn's own Img call passes no sprite, so the avatar 1 sprite set just above stays as the
        // button's graphic.
        Btn("Canvas/Top Panel/DP", menu.ProfilePictureClicked);
        Txt("Canvas/Top Panel/Name", "");
        Img("Canvas/Top Panel/Name/Flag");
        Txt("Canvas/Top Panel/Coins", "0");
        Btn("Canvas/Top Panel/More Coins", menu.MoreCoinsClicked);
        Txt("Canvas/Top Panel/ID", "ID = ");
        Add<KeepSettingID>("Canvas/Top Panel/ID");
        menu.topPanel = Go("Canvas/Top Panel");

        string[] buttons = { "Vs Computer", "Online Multiplayer", "Local Multiplayer", "Play With Friends", "Snake & Ladder", "Leaderboard", "Settings", "Shop", "Share", "Rate", "Like", "Free Coins", "No Ads" };
        // handlers[i] serves buttons[i]. Both Vs Computer and Online Multiplayer go to
        // VS_ComputerOrMultiplayerClicked, and Back, YES and NO all go to ExitButton.
        UnityAction[] handlers = { menu.VS_ComputerOrMultiplayerClicked, menu.VS_ComputerOrMultiplayerClicked, menu.LocalMultiplayerClicked, menu.PlayWithFriendsClicked, menu.SnakeAndLadderClicked, menu.LeaderboardClicked, menu.SettingClicked, menu.ShowShop, menu.ShareClicked, menu.RateClicked, menu.LikeClicked, menu.FreeCoinsClicked, menu.NoAdsClicked };
        menu.exitPanel = MenuButtons(buttons, handlers, menu.ExitButton, menu.ExitButton, menu.ExitButton);

        SettingPanel(menu.Setting_MusicClicked, menu.Setting_SoundClicked, menu.Setting_AchievementClicked, menu.Setting_LeaderboardClicked, menu.Setting_RulesClicked, menu.DismissSettingPanel, menu.Setting_LikeClicked, menu.Setting_MoreGameClicked, menu.Setting_PrivacyClicked, menu.Setting_EmailClicked);
        menu.settingPanel = Go("Canvas/Setting Panel");
        Txt("Canvas/Rules/Text", "Roll a six to leave the yard. Land on an opponent to send it home.");
        Btn("Canvas/Rules/Back", menu.VC_Back_Clicked);
        menu.rulesPanel = Hidden("Canvas/Rules");

        // Each player-count button carries a hidden selected child, and its handler receives the
        // count, 2 or 4.
        Btn("Canvas/VC Panel/Choose Players/2 Players", () => menu.VC_NumberOfPlayersChanged(2));
        Hidden("Canvas/VC Panel/Choose Players/2 Players/selected");
        Btn("Canvas/VC Panel/Choose Players/4 Players", () => menu.VC_NumberOfPlayersChanged(4));
        Hidden("Canvas/VC Panel/Choose Players/4 Players/selected");
        foreach (string color in colors)
        {
            // colorButton is a fresh variable on each iteration, so each lambda passes its own
            // color button to VC_ColorChanged.
            GameObject colorButton = Go("Canvas/VC Panel/Choose Color/" + color);
            Btn("Canvas/VC Panel/Choose Color/" + color, () => menu.VC_ColorChanged(colorButton)).GetComponent<Image>().sprite = Art(color + " Piece");
            Hidden("Canvas/VC Panel/Choose Color/" + color + "/checked");
        }
        Btn("Canvas/VC Panel/Back", menu.VC_Back_Clicked);
        Btn("Canvas/VC Panel/Play", menu.VC_Play_Clicked);
        menu.vcChoosePlayersPanel = Go("Canvas/VC Panel/Choose Players");
        menu.vcChooseColorPanel = Go("Canvas/VC Panel/Choose Color");
        Hidden("Canvas/VC Panel");

        // true also builds the 4-player matchmaking panel, which is read back into
        // online4PlayersFindingPlayer below.
        OnlinePanels(new Menu { back = menu.VC_Back_Clicked, play = menu.OnlineMultiplayerPlayClicked, purchase = menu.PurchaseProduct, createRoom = menu.CreatePrivateRoom, joinRoom = menu.JoinPrivateRoom, shareRoom = menu.SharePrivateRoom }, true);
        menu.onlineRoomSelectPanel = Go("Canvas/Online Room Select");
        menu.online2PlayersFindingPlayer = Go("Canvas/Online 2 Players");
        menu.online4PlayersFindingPlayer = Go("Canvas/Online 4 Players");
        menu.playVsFriendsPanel = Go("Canvas/Create Or Join Room Panel");
        menu.privateRoomResponsePanel = Go("Canvas/Private Room Response");
        menu.privateRoomJoinPanel = Go("Canvas/Private Room Join");
        menu.shopPanel = Go("Canvas/Shop");

        Btn("Canvas/Login Panel/Facebook", menu.LogInWithFacebookClicked);
        Btn("Canvas/Login Panel/Guest", menu.PlayAsGuest);
        menu.loginPanel = Go("Canvas/Login Panel");

        Dropdown countries = Add<Dropdown>("Canvas/Profile Panel/Country Selection Dropdown");
        // Country options run from 1 to 250, each with the flag sprite of the same number, so
        // dropdown value 0 is Country 1.
        for (int i = 1; i <= 250; i++)
            countries.options.Add(new Dropdown.OptionData("Country " + i, Art("flag " + i)));
        countries.onValueChanged.AddListener(menu.CountryChanged);
        Input("Canvas/Profile Panel/Name", menu.NameChanged);
        Img("Canvas/Profile Panel/DP", "avatar 1");
        ScriptForSettingAvatar avatars = Add<ScriptForSettingAvatar>("Canvas/Profile Panel/Avatars List");
        avatars.allAvatars = Sprites("avatar", 6);
        for (int i = 1; i <= 6; i++)
            Btn("Canvas/Profile Panel/Avatars List/Viewport/Content/" + i, menu.ProfilePictureChanged).GetComponent<Image>().sprite = avatars.allAvatars[i - 1];
        Btn("Canvas/Profile Panel/Continue", menu.ContinueProfileClicked);
        Btn("Canvas/Profile Panel/Logout", menu.LogoutFromFacebookClicked);
        // The profile panel is hidden, while the login panel above is left active.
        menu.profilePanel = Hidden("Canvas/Profile Panel");
    }

    static void ChoosePlayers()
    {
        LM_ChoosePlayersMainCamera menu = Add<LM_ChoosePlayersMainCamera>("Main Camera");
        MainCamera();
        menu.fullCheckMark = Art("checkmark full");
        menu.blankCheckMark = Art("checkmark blank");
        // Each count button passes its own object to NumberOfPlayersChanged, and its Text child
        // reads 2P, 3P or 4P.
        foreach (string count in new[] { "2P", "3P", "4P" })
        {
            GameObject button = Go("Canvas/" + count);
            Btn("Canvas/" + count, () => menu.NumberOfPlayersChanged(button));
            Txt("Canvas/" + count + "/Text", count);
        }

        UnityAction<string>[] twoNames = { menu.Two_Player1NameChanged, menu.Two_Player2NameChanged, menu.Two_Player3NameChanged, menu.Two_Player4NameChanged };
        string[] sets = { "Blue-Green", "Red-Yellow" };
        for (int s = 0; s < 2; s++)
        {
            string set = "Canvas/Two Players/" + sets[s] + " Selection";
            GameObject setObject = Go(set);
            Btn(set, () => menu.TwoPlayersColorChanged(setObject));
            Img(set + "/Checkmark", "checkmark blank");
            // Set 0 fills alphaFadeSetBlueGreen and set 1 fills alphaFadeSetRedYellow, each with
            // the piece and then the name for its two colors, four objects in all.
            List<GameObject> fade = s == 0 ? menu.alphaFadeSetBlueGreen : menu.alphaFadeSetRedYellow;
            foreach (string color in sets[s].Split('-'))
            {
                Img(set + "/" + color + " Piece", color + " Piece");
                fade.Add(Go(set + "/" + color + " Piece"));
                // The name handler is chosen through the color's index: Blue 0→Player1, Red
                // 1→Player3, Green 2→Player2, Yellow 3→Player4. So the Blue-Green set feeds
                // players 1 and 2, and Red-Yellow feeds players 3 and 4.
                Input(set + "/" + color + " Name", twoNames[new[] { 0, 2, 1, 3 }[System.Array.IndexOf(colors, color)]]);
                fade.Add(Go(set + "/" + color + " Name"));
            }
        }
        menu.twoPlayers = Go("Canvas/Two Players");

        UnityAction<string>[] threeNames = { menu.Three_Player1NameChanged, menu.Three_Player2NameChanged, menu.Three_Player3NameChanged };
        for (int p = 1; p <= 3; p++)
        {
            string row = "Canvas/Three Players/Player " + p;
            Input(row + "/P" + p + " Name", threeNames[p - 1]);
            for (int c = 0; c < 4; c++)
            {
                // The four pieces sit at x = -150, -50, 50 and 150 in color order; Go places them
                // before Btn reuses the object.
                Go(row + "/" + colors[c] + " Piece", -150 + 100 * c, 0);
                Btn(row + "/" + colors[c] + " Piece", menu.ThreePlayerPieceClicked).GetComponent<Image>().sprite = Art(colors[c] + " Piece");
            }
            Img(row + "/Checkmark", "checkmark full");
            // The checkmark is moved onto the piece of the row's own color: player 1 over Blue at
            // -150, player 2 over Red at -50, player 3 over Green at 50.
            Go(row + "/Checkmark").transform.localPosition = Go(row + "/" + colors[p - 1] + " Piece").transform.localPosition;
        }
        menu.threePlayers = Go("Canvas/Three Players");

        UnityAction<string>[] fourNames = { menu.Four_Player1NameChanged, menu.Four_Player2NameChanged, menu.Four_Player3NameChanged, menu.Four_Player4NameChanged };
        for (int p = 1; p <= 4; p++)
        {
            // Player p of four gets the piece of colors[p - 1] and the matching Four_Player name
            // handler.
            Img("Canvas/Four Players/Player " + p + "/Piece", colors[p - 1] + " Piece");
            Input("Canvas/Four Players/Player " + p + "/P" + p + " Name", fourNames[p - 1]);
        }
        menu.fourPlayers = Go("Canvas/Four Players");
        Btn("Canvas/Back", menu.BackButtonClicked);
        Btn("Canvas/Play", menu.PlayButtonClicked);
    }

    /// <summary>Board cell (column, row) of the 15 x 15 grid, 50 units a cell, centred on 0.</summary>
    static Vector3 Cell(float column, float row)
    {
        // Column 7, row 7 gives (0, 0); column 6, row 1 gives (-50, -300); columns and rows 0 and
        // 14 reach ±350.
        return new Vector3((column - 7) * 50, (row - 7) * 50, 0);
    }

    /// <summary>
    /// The 52 track squares clockwise from Blue's starting point (column 6, row 1), then the
    /// four home columns of six, each ending next to the centre.
    /// </summary>
    public static List<Vector3> SquarePositions()
    {
        List<Vector3> squares = new List<Vector3>();
        int column = 6, row = 1;
        // The starting square is the first entry, before any move.
        squares.Add(Cell(column, row));
        // Each token is a direction letter followed by a single-digit step count. The steps add up
        // to 51, which with the start gives the 52 track squares.
        foreach (string move in "U4 Q1 L5 U2 R5 W1 U5 R2 D5 E1 R5 D2 L5 Z1 D5 L2".Split(' '))
        {
            // R, W and E step one column right, and L, Q and Z one column left. U, Q and W step
            // one row up, and D, E and Z one row down, so Q, W, E and Z are diagonals. From (6,
            // 1), U4 adds (6, 2) through (6, 5), then Q1 adds (5, 6).
            int dx = "RWE".Contains(move[0]) ? 1 : "LQZ".Contains(move[0]) ? -1 : 0;
            int dy = "UQW".Contains(move[0]) ? 1 : "DEZ".Contains(move[0]) ? -1 : 0;
            // Only one digit of the count is read.
            for (int i = 0; i < move[1] - '0'; i++)
            {
                column += dx; row += dy;
                squares.Add(Cell(column, row));
            }
        }
        // Each row is start column, start row, column step and row step. The first home column
        // runs up column 7 from row 1 to 6, the second runs right along row 7 from column 1 to 6,
        // the third runs down column 7 from row 13 to 8, and the fourth runs left along row 7 from
        // column 13 to 8.
        int[,] columnStarts = { { 7, 1, 0, 1 }, { 1, 7, 1, 0 }, { 7, 13, 0, -1 }, { 13, 7, -1, 0 } };
        for (int c = 0; c < 4; c++)
            for (int i = 0; i < 6; i++)
                squares.Add(Cell(columnStarts[c, 0] + i * columnStarts[c, 2], columnStarts[c, 1] + i * columnStarts[c, 3]));
        // The list holds 76 positions: track squares at indices 0 to 51, then the home columns of
        // six from index 52 on.
        return squares;
    }

    static void LocalMultiplayer()
    {
        MainCamera();
        GameObject controller = Go("GameController");
        // The controller root is tagged GameController and carries the turn manager and the
        // computer AI.
        controller.tag = "GameController";
        LM_TurnManager turns = Add<LM_TurnManager>("GameController");
        Add<ComputerAI>("GameController");
        turns.bluePieceSprite = Art("Blue Piece"); turns.redPieceSprite = Art("Red Piece");
        turns.greenPieceSprite = Art("Green Piece"); turns.yellowPieceSprite = Art("Yellow Piece");
        // Indexed like colors, so pieceSprites[c] is the sprite for colors[c].
        Sprite[] pieceSprites = { turns.bluePieceSprite, turns.redPieceSprite, turns.greenPieceSprite, turns.yellowPieceSprite };

        Img("Canvas/Board", "board");
        Add<SitProperOnSafePlaceTogether>("Canvas/Board");
        List<Vector3> squares = SquarePositions();
        // Square IDs are 1-based: Square 1 takes squares[0] and Square 76 takes the last
        // home-column cell. BlankPlace.id matches the number in the object's name.
        for (int id = 1; id <= squares.Count; id++)
        {
            Go("Canvas/Board/Square " + id, squares[id - 1].x, squares[id - 1].y);
            Img("Canvas/Board/Square " + id, "square");
            Add<BlankPlace>("Canvas/Board/Square " + id).id = id;
        }
        // Yard centres by color index: Blue (-225, -225), Red (-225, 225), Green (225, 225),
        // Yellow (225, -225).
        float[,] yards = { { -225, -225 }, { -225, 225 }, { 225, 225 }, { 225, -225 } };
        for (int c = 0; c < 4; c++)
        {
            string color = colors[c];
            Go("Canvas/Board/" + color + " Home", yards[c, 0], yards[c, 1]);
            Img("Canvas/Board/" + color + " Home", color + " home");
            Add<MyTurnColorFader>("Canvas/Board/" + color + " Home");
            for (int p = 1; p <= 4; p++)
            {
                string piece = "Canvas/Board/" + color + " Piece " + p;
                // Pieces 1 and 3 sit 50 left of the yard centre and pieces 2 and 4 sit 50 right;
                // pieces 1 and 2 sit 50 below and 3 and 4 sit 50 above. For example, Blue piece 2
                // is at (-175, -275).
                Go(piece, yards[c, 0] + ((p - 1) % 2 == 0 ? -50 : 50), yards[c, 1] + (p <= 2 ? -50 : 50));
                Btn(piece).GetComponent<Image>().sprite = pieceSprites[c];
                Add<Canvas>(piece);
                PieceScript script = Add<PieceScript>(piece);
                // Exactly one color flag is true, and userPieceID is the piece number as a string,
                // "1" to "4".
                script.isBluePiece = c == 0; script.isRedPiece = c == 1; script.isGreenPiece = c == 2; script.isYellowPiece = c == 3;
                script.userPieceID = string.Empty + p;
                Add<KeepSettingSortingLayers>(piece);
                Img(piece + "/Piece", color + " Piece");
                Txt(piece + "/Click Area Extender Text", "");
            }
        }

        string[] panels = { "Turn", "2 Player Computer Turn", "Online Turn", "2 Player Online Turn" };
        foreach (string panel in panels)
        {
            string root = "Canvas/" + panel;
            // Only the two "2 Player" panels get a piece overlay and the two piece positions, and
            // only their arrows are wired to them below.
            if (panel.StartsWith("2 Player"))
            {
                Img(root + "/Piece Overlay", "piece overlay");
                Go(root + "/My Piece Position", 0, -300);
                Go(root + "/Computer Piece Position", 0, 300);
            }
            for (int c = 0; c < 4; c++)
            {
                string dice = root + "/" + colors[c] + " Turn";
                // Dice positions by color index: c % 3 == 0 puts Blue and Yellow at x = -300 and
                // the others at 300, and c < 2 puts Blue and Red at y = -300 and the others at
                // 300.
                Go(dice, c % 3 == 0 ? -300 : 300, c < 2 ? -300 : 300);
                Img(dice + "/dice", "dice 1");
                Img(dice + "/arrow", "arrow");
                Btn(dice);
                Dice script = Add<Dice>(dice);
                // Each die gets the face sprites dice 1 to 6 and the roll frames dice roll 1 to 6.
                script.allDiceImage = Sprites("dice", 6);
                script.allDiceAnimations = Sprites("dice roll", 6);
                ArrowScript arrow = Add<ArrowScript>(dice + "/arrow");
                if (panel.StartsWith("2 Player"))
                {
                    arrow.pieceOverlay = Go(root + "/Piece Overlay");
                    arrow.myPiecePosition = Go(root + "/My Piece Position").transform;
                    arrow.computerPiecePosition = Go(root + "/Computer Piece Position").transform;
                }
                if (panel == "Online Turn")
                {
                    Txt(dice + "/message box/Text", "");
                    Hidden(dice + "/message box");
                }
            }
            if (panel == "2 Player Online Turn")
                foreach (string box in new[] { "message box", "message box opponent" })
                {
                    Txt(root + "/BG/" + box + "/Text", "");
                    Hidden(root + "/BG/" + box);
                }
            // Every turn panel is deactivated once built, so none of its dice can be found by path
            // until a script activates it.
            Hidden(root);
        }
        // The Turn and 2 Player Computer Turn chat buttons get no click handler, only
        // ContinuousInteractableChangeForComputerGame, while the online panels' chat buttons open
        // the message panel.
        foreach (string panel in new[] { "Turn", "2 Player Computer Turn" })
        {
            Btn("Canvas/" + panel + "/Chat");
            Add<ContinuousInteractableChangeForComputerGame>("Canvas/" + panel + "/Chat");
        }

        ChatManager chat = Add<ChatManager>("Canvas/Messages Panel");
        string[] messages = { "Hello!", "Good luck!", "Well played!", "Oops!", "Hurry up!", "Bye!" };
        for (int i = 0; i < messages.Length; i++)
        {
            // All six preset message buttons share SendThisMessage; the message itself is only in
            // each button's Text child.
            Btn("Canvas/Messages Panel/BG/All Messages/" + messages[i], chat.SendThisMessage);
            Txt("Canvas/Messages Panel/BG/All Messages/" + messages[i] + "/Text", messages[i]);
        }
        Btn("Canvas/Messages Panel/Close", chat.CloseMessagePanel);
        // The messages panel is hidden by zero scale, so it stays active.
        Go("Canvas/Messages Panel").transform.localScale = Vector3.zero;
        foreach (string panel in new[] { "Online Turn", "2 Player Online Turn" })
            Btn("Canvas/" + panel + "/Chat", chat.ShowMessagePanel);

        Txt("Canvas/Connection Lost/Text", "");
        Add<ConnectionLostAnimation>("Canvas/Connection Lost");

        LM_GameCompleteScript complete = Add<LM_GameCompleteScript>("Canvas/Game Complete");
        // The turn manager is linked to the game-complete script built under the same Canvas.
        turns.gameCompleteScript = complete;
        complete.winnerImage = Art("winner"); complete.loseImage = Art("lose");
        complete.soundOnSprite = Art("sound on"); complete.soundOffSprite = Art("sound off");
        // These four buttons are created without handlers.
        foreach (string button in new[] { "Menu", "Sound", "Share", "Replay" })
            Btn("Canvas/Game Complete/" + button);
        for (int w = 1; w <= 4; w++)
        {
            Txt("Canvas/Game Complete/Winner " + w + "/Name", "");
            Img("Canvas/Game Complete/Winner " + w + "/Piece");
            Img("Canvas/Game Complete/Winner " + w + "/End Image");
        }
        // The game-complete screen and the exit dialog are hidden by zero scale, which keeps their
        // buttons active and listed by Show.
        Go("Canvas/Game Complete").transform.localScale = Vector3.zero;
        Btn("Canvas/Exit", complete.ExitClicked);
        Btn("Canvas/Exit Dialog/YES", complete.ExitYesClicked);
        Btn("Canvas/Exit Dialog/NO", complete.ExitNoClicked);
        complete.exitDialog = Go("Canvas/Exit Dialog");
        complete.exitDialog.transform.localScale = Vector3.zero;
    }

    static void StartSnakeLadder()
    {
        SL_StartMainCamera menu = Add<SL_StartMainCamera>("Main Camera");
        MainCamera();
        menu.onlineMultiplayerProtectedByTimer = true;
        menu.musicOnSprite = Art("music on"); menu.musicOffSprite = Art("music off");
        menu.soundOnSprite = Art("sound on"); menu.soundOffSprite = Art("sound off");
        Img("Canvas/Top Panel/DP");
        Txt("Canvas/Top Panel/Username", "");
        Img("Canvas/Top Panel/Username/Flag");
        Txt("Canvas/Top Panel/Coins", "0");
        Btn("Canvas/Top Panel/More Coins", menu.MoreCoinsClicked);
        menu.topPanel = Go("Canvas/Top Panel");

        // Same layout as the Ludo menu, with Ludo in the slot of Snake & Ladder; here Back, YES
        // and NO have separate handlers.
        string[] buttons = { "Vs Computer", "Online Multiplayer", "Local Multiplayer", "Play With Friends", "Ludo", "Leaderboard", "Settings", "Shop", "Share", "Rate", "Like", "Free Coins", "No Ads" };
        UnityAction[] handlers = { menu.VS_ComputerOrMultiplayerClicked, menu.VS_ComputerOrMultiplayerClicked, menu.LocalMultiplayerClicked, menu.PlayWithFriendsClicked, menu.LudoClicked, menu.LeaderboardClicked, menu.SettingClicked, menu.ShowShop, menu.ShareClicked, menu.RateClicked, menu.LikeClicked, menu.FreeCoinsClicked, menu.NoAdsClicked };
        menu.exitPanel = MenuButtons(buttons, handlers, menu.ExitButtonClicked, menu.Yes_Exit, menu.No_Exit);
        SettingPanel(menu.Setting_MusicClicked, menu.Setting_SoundClicked, menu.Setting_AchievementClicked, menu.Setting_LeaderboardClicked, menu.Setting_RulesClicked, menu.DismissSettingPanel, menu.Setting_LikeClicked, menu.Setting_MoreGameClicked, menu.Setting_PrivacyClicked, menu.Setting_EmailClicked);
        menu.settingPanel = Go("Canvas/Setting Panel");

        // false leaves out the 4-player matchmaking panel, and only the 2-player one is read back.
        OnlinePanels(new Menu { back = menu.VC_Back_Clicked, play = menu.OnlineMultiplayerPlayClicked, purchase = menu.PurchaseProduct, createRoom = menu.CreatePrivateRoom, joinRoom = menu.JoinPrivateRoom, shareRoom = menu.SharePrivateRoom }, false);
        menu.onlineRoomSelectPanel = Go("Canvas/Online Room Select");
        menu.online2PlayersFindingPlayer = Go("Canvas/Online 2 Players");
        menu.playVsFriendsPanel = Go("Canvas/Create Or Join Room Panel");
        menu.privateRoomResponsePanel = Go("Canvas/Private Room Response");
        menu.privateRoomJoinPanel = Go("Canvas/Private Room Join");
        menu.shopPanel = Go("Canvas/Shop");
    }

    static void SnakeLadderChoosePlayers()
    {
        SL_LM_ChoosePlayersMainCamera menu = Add<SL_LM_ChoosePlayersMainCamera>("Main Camera");
        MainCamera();
        foreach (string count in new[] { "2P", "3P", "4P" })
        {
            GameObject button = Go("Canvas/" + count);
            // Each count button passes its own object to NumberOfPlayersChnaged.
            Btn("Canvas/" + count, () => menu.NumberOfPlayersChnaged(button));
            Txt("Canvas/" + count + "/Text", count);
        }
        UnityAction<string>[] names = { menu.Player1NameChanged, menu.Player2NameChanged, menu.Player3NameChanged, menu.Player4NameChanged };
        // One piece image and name field per color, with name handlers in color order from Blue to
        // Player1 up to Yellow to Player4.
        for (int c = 0; c < 4; c++)
        {
            Img("Canvas/Player Select/" + colors[c] + " Piece", colors[c] + " Piece");
            Input("Canvas/Player Select/" + colors[c] + " Name", names[c]);
        }
        menu.playerSelect = Go("Canvas/Player Select");
        Btn("Canvas/Back", menu.BackButtonClicked);
        Btn("Canvas/Play", menu.PlayButtonClicked);
    }
}
