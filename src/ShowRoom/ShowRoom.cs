/*
 * Drives the showroom scene's menus with Unity's immediate-mode GUI, reacting to string signals
 * from GameController that come from clicks in the scene. Start builds the player's Glatorian
 * model, checks for newly unlocked awards and saves once any level fade has ended. Each signal
 * opens a draw callback through GUIController.ShowBlock: the character sheet, the Arena Magna or
 * league opponent pickers, the exit menu, the award list, the options, the keyboard picture or the
 * code-entry box. Those callbacks run every GUI pass and read or change the current profile's
 * avatar, InfoController, Options.shadow and a few fields of this class that persist between
 * passes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using ICSharpCode.SharpZipLib.Zip;

public class ShowRoom : MonoBehaviour {
  
  /// <summary>
  /// Model shown in the scene, created in CreatePlayerModel; Signal retargets its templateID when a
  /// "GlatorianSelected" signal arrives.
  /// </summary>
  private Glatorian selectedGlatorian;
  public Rect selectOpponentWindow;
  /// <summary>
  /// Index into the Arena Magna opponent array; it is kept across openings of the picker and is
  /// only set by clicking a tile.
  /// </summary>
  private int selectedOpponent;
  /// <summary>
  /// Scroll offset of the award list, kept between GUI passes so the list does not jump back to the
  /// top.
  /// </summary>
  private Vector2 scrollPosition;
  
  // Character Sheet Variables
  public Texture2D characterSheetBackground;
  public Texture2D characterSheetLogo;
  public Font headlineFont;
  public Font nameFont;
  
  public Rect mainTitleRect;
  public Rect statsTitleRect;
  public Rect statsNameRect;
  public Rect statsRect;
  public Rect statsModifierRect;
  public Rect infoTitleRect;
  public Rect statsInfoRect;
  public Rect info1TitleRect;
  public Rect info1Rect;
  public Rect info2TitleRect;
  public Rect info2Rect;
  public Rect exitRect;
  
  /// <summary>
  /// Colour used for the headings and highlighted values on the character sheet and in the options.
  /// </summary>
  private readonly Color darkRed = new Color(0.343f, 0.074f, 0.0627f);
  
  /// <summary>
  /// Points spent on each stat since the character sheet was opened; the minus buttons are only
  /// enabled while the matching counter is above zero, and closing the sheet sets all four back to
  /// 0.
  /// </summary>
  private int addedStrength;
  private int addedToughness;
  private int addedAgility;
  private int addedMind;
  
  public Font fightLeagueFont;
  public Color selectedColor;
  public Color hoverColor;
  public Color availableColor;
  public Color lockedColor;
  protected Vector2 leagueScroll;
  
  /// <summary>
  /// Handle of the open options block, or null when it is closed; ShowOptions and HideOptions use
  /// it so that only one options block exists at a time.
  /// </summary>
  private GUIController.GUIBlock optionsBlock;
  private Vector2 keyScroll;
  /// <summary>
  /// Rebuilt at the start of every DrawOptions pass and then read by DrawQuality, DrawSound and
  /// DrawKeyBindings, so those must run after it.
  /// </summary>
  private GUIStyle headlineLabel;
  
  public Texture2D keyboardTexture;
  public Rect tutorialExitRect;
  
  public Rect spikeRect;
  public Rect fightRect;
  
  /// <summary>
  /// Handle of the open keyboard picture block, or null; DrawTutorial clears it when the picture is
  /// closed so it can be shown again.
  /// </summary>
  private GUIController.GUIBlock tutorialBlock;
  
  /// <summary>
  /// Handle of the open code-entry block, or null while none is shown.
  /// </summary>
  private GUIController.GUIBlock unlockBlock;
  /// <summary>
  /// Text typed into the code-entry box; it is cleared each time that box closes.
  /// </summary>
  private string code = "";
  
  void Start() {
    // Subscribes to the signal event here; OnDisable removes the handler.
    GameController.get.signalEvent += Signal;
    // The model must exist before awards are refreshed and checked, as the existing comment on the
    // next line notes.
    CreatePlayerModel();
    AwardController.get.UpdateNewAwards(); //Update the list in the AwardController after the glatorians have been generated
    CheckForNewAwards(); //If unlocked send message
    // Started by its string name, so renaming SaveGame needs this string changed too.
    StartCoroutine("SaveGame");
  }
  
  void OnDisable() {
    //GameController can referenced while this is disabled
    //this can happen when the game is closed with it's close button
    if (GameController.exist) {
      // Without this removal the event would keep calling Signal on a disabled component.
      GameController.get.signalEvent -= Signal;
    }
  }
  
  IEnumerator SaveGame() {
    // Polls once per frame while LevelLoader reports a fade, so the save does not run during a
    // scene transition.
    while (LevelLoader.get.isFading) {
      yield return 0;
    }
    Storage.Execute(new StorageOperation.SimpleSaveGame()); //General save game after initialization
  }
  
  /// <summary>
  /// Maps a signal string to an action. Each case does nothing while GUIController waits for the
  /// user or a level is loading, so a click cannot stack a menu on top of an open dialog or a scene
  /// change. Unknown strings are ignored.
  /// </summary>
  private void Signal(string message) {
    switch (message) {
    case "GlatorianSelected":
      if (!GUIController.get.waitingForUser && !LevelLoader.get.isLoading) {
        //Glatorian was changed in profil selection
        //only change if not loading the ood level to savely get the current avatar template
        selectedGlatorian.templateID = (TemplateID)PlayerProfileController.get.currentProfile.avatar.id;
      }
      break;
    case "AvatarClicked":
      if (!GUIController.get.waitingForUser && !LevelLoader.get.isLoading) {
        // The true argument is passed along with the draw callback on every ShowBlock call in this
        // class; its meaning lies in GUIController.
        GUIController.get.ShowBlock(DrawCharacterSheet, true);
        AudioController.get.PlaySound("Impact sound - sword on shield");
      }
      break;
    case "ExitClicked":
      if (!GUIController.get.waitingForUser && !LevelLoader.get.isLoading) {
        GUIController.get.ShowBlock(ArenaMagnaFight, true);
        AudioController.get.PlaySound("Impact sound - sword on shield");
      }
      break;
    case "ExitClickedVulcanus":
      if (!GUIController.get.waitingForUser && !LevelLoader.get.isLoading) {
        GUIController.get.ShowBlock(DrawExitMenu, true);
        AudioController.get.PlaySound("Impact sound - sword on shield");
      }
      break;
    case "AwardBannerClicked":
      if (!GUIController.get.waitingForUser && !LevelLoader.get.isLoading) {
        GUIController.get.ShowBlock(DrawAwards, true);
        AudioController.get.PlaySound("Book flip");
      }
      break;
    case "BigShieldClicked":
      if (!GUIController.get.waitingForUser && !LevelLoader.get.isLoading) {
        // ShowOptions does nothing if the options block is already open, but the sound below still
        // plays.
        ShowOptions();
        AudioController.get.PlaySound("Small Clang when clicking on shields 2");
      }
      break;
    case "TutorialShieldClicked":
      if (!GUIController.get.waitingForUser && !LevelLoader.get.isLoading) {
        ShowTutorial();
        AudioController.get.PlaySound("Small Clang when clicking on shields 2");
      }
      break;
    case "ShieldColumnClicked":
      if (!GUIController.get.waitingForUser && !LevelLoader.get.isLoading) {
        ShowUnlockGlatorian();
        AudioController.get.PlaySound("Impact sound - sword on shield");
      }
      break;
    }
  }
  
  private void CreatePlayerModel() {
    // AddComponent returns the ShowRoomGlatorian as a Component; the cast works because it is used
    // as a Glatorian.
    selectedGlatorian = new GameObject("SelectedGlatorian").AddComponent(typeof(ShowRoomGlatorian)) as Glatorian;
    selectedGlatorian.templateID = (TemplateID)PlayerProfileController.get.currentProfile.avatar.id;
    // Fixed spot in the scene where the model stands.
    selectedGlatorian.position = new Vector3(0.2f, 0f, 3.8f);
    selectedGlatorian.Idle();
  }
  
  /// <summary>
  /// Overload without the return-to-Vulcanus button.
  /// </summary>
  private bool StartGameButton(string gameButtonTexture, string tooltip, GUIController.GUIBlock caller) {
    return StartGameButton(gameButtonTexture, tooltip, caller, false);
  }
  
  /// <summary>
  /// Draws the bottom row of a menu: a separator line, an optional game button, a Back button, an
  /// optional return-to-Vulcanus button, then another separator line. It returns true only on a
  /// click of the game button; Back and return handle themselves by closing the caller block, and
  /// return also loads "VulcShowroom".
  /// </summary>
  private bool StartGameButton(string gameButtonTexture, string tooltip, GUIController.GUIBlock caller, bool drawReturnToVulcanus) {
    bool result = false;
   
    // A copy, so changes to this style would not touch the shared icon button style.
    GUIStyle thinButtonStyle = new GUIStyle(Styles.get.iconButton);
   
    GUILayout.BeginHorizontal();
    GUILayout.Space(15f);
    GUILayout.BeginVertical();
    GUILayout.FlexibleSpace();
    GUILayout.Box("", Styles.get.seperatorLine, GUILayout.Height(4), GUILayout.ExpandWidth(true));
    GUILayout.FlexibleSpace();
    GUILayout.EndVertical();
    GUILayout.Space(20f);
   
    // An empty texture name hides the game button; DrawAwards passes "" so only Back is drawn and
    // the result is always false there.
    if (gameButtonTexture != "") {
      if (GUIUtilities.Button(new GUIContent(AssetController.get.GetTexture2DByName(gameButtonTexture), tooltip), thinButtonStyle)) {
        result = true;
      }
      GUILayout.Space(20f);
    }
   
    if (GUIUtilities.Button(new GUIContent(AssetController.get.GetTexture2DByName("Exit"), Local.STR["Back"]), thinButtonStyle)) {
      GUIController.get.CloseBlock(caller);
    }
   
    if (drawReturnToVulcanus) {
      GUILayout.Space(20f);
     
      if (GUIUtilities.Button(new GUIContent(AssetController.get.GetTexture2DByName("VulcanusArena"), Local.STR["ReturnVulcanus"]), thinButtonStyle)) {
        GUIController.get.CloseBlock(caller);
        LevelLoader.get.Load("VulcShowroom");
      }
    }
   
    GUILayout.Space(20f);
   
    GUILayout.BeginVertical();
    GUILayout.FlexibleSpace();
    GUILayout.Box("", Styles.get.seperatorLine, GUILayout.Height(4), GUILayout.ExpandWidth(true));
    GUILayout.FlexibleSpace();
    GUILayout.EndVertical();
    GUILayout.Space(15f);
   
    GUILayout.EndHorizontal();
   
    return result;
  }
  
  /// <summary>
  /// Centers the upper-cased headline, draws two separator lines split by a 300-pixel gap below it,
  /// then centers the subheadline.
  /// </summary>
  void DrawHeadline(String headline, String subHeadline) {
    var labelStyle = new GUIStyle(GUI.skin.label);
    labelStyle.alignment = TextAnchor.MiddleCenter;
   
    GUILayout.BeginHorizontal();
    GUILayout.FlexibleSpace();
   
    GUILayout.Label(headline.ToUpper(), labelStyle);
   
    GUILayout.FlexibleSpace();
    GUILayout.EndHorizontal();
    GUILayout.BeginHorizontal();
   
    GUILayout.Space(15f);
    GUILayout.BeginVertical();
    GUILayout.Box("", Styles.get.seperatorLine, GUILayout.Height(4), GUILayout.ExpandWidth(true));
    GUILayout.EndVertical();
   
    GUILayout.Space(300f);
   
    GUILayout.BeginVertical();
    GUILayout.Box("", Styles.get.seperatorLine, GUILayout.Height(4), GUILayout.ExpandWidth(true));
    GUILayout.EndVertical();
    GUILayout.Space(15f);
   
    GUILayout.EndHorizontal();
    GUILayout.BeginHorizontal();
    GUILayout.FlexibleSpace();
   
    GUILayout.Label(subHeadline, labelStyle);
   
    GUILayout.FlexibleSpace();
    GUILayout.EndHorizontal();
  }
  
  /// <summary>
  /// Arena Magna opponent picker. The opponents are the glatorians of the InfoController.leagues
  /// entry at the index of the avatar's best fight opponent's league. Each one is a square tile
  /// whose colour shows hover, selection or availability; Challenge stores both fighters in
  /// InfoController and loads the fight arena. The skin font is changed for this window and
  /// restored at the end.
  /// </summary>
  private void ArenaMagnaFight(GUIController.GUIBlock me) {
    Font currentFont = GUI.skin.font;
    GUI.skin.font = fightLeagueFont;
    
    GUIStyle selectStyle = new GUIStyle(Styles.get.framedBox);
    selectStyle.imagePosition = ImagePosition.ImageAbove;
    selectStyle.alignment = TextAnchor.MiddleCenter;
    selectStyle.font = fightLeagueFont;
    
    // The widest name plus margin is used as both width and height, which makes each tile square.
    float height = GetOpponentNameWidth(selectStyle);
    
    GlatorianAvatarInfo player1 = PlayerProfileController.get.currentProfile.avatar;
    Rect centeredRect = GUIUtilities.CenterScreenRect(selectOpponentWindow, CameraController.get.screenRect);
    GlatorianInfo[] opponents = InfoController.get.leagues[(int)player1.bestFightOpponent.league].glatorians;
    
    
    GUILayout.BeginArea(centeredRect, GUI.skin.window);
    
    DrawHeadline(Local.STR["ArenaMagna"], Local.STR["ChooseOpponent"]);
    
    GUILayout.Space(50f);
    
    GUILayout.BeginHorizontal();
    GUILayout.FlexibleSpace();
    
    GUILayout.Space(5f);
    
    // With an empty league no tiles are drawn and only a warning is logged.
    if (opponents.Length > 0) {
      
      for (int i = 0; i < opponents.Length; i++) {
        GUIContent opponentContent = new GUIContent("\n" + opponents[i].id.ToString().ToUpper(), AssetController.get.GetTexture2DByName(string.Format("{0}Shield", opponents[i].id.ToString())));
        Rect selRect = GUILayoutUtility.GetRect(opponentContent, selectStyle, GUILayout.Width(height), GUILayout.Height(height));
        
        //to local coordinates is only correct for selectOpponentWindow
        Vector2 mousePos = new Vector2(Input.mousePosition.x - centeredRect.x, Screen.height - Input.mousePosition.y - centeredRect.y);
        // Hover has priority over the selection colour, so a selected tile under the pointer shows
        // the hover colour.
        if (Utilities.RectContainsPoint(selRect, mousePos)) {
          GUI.contentColor = hoverColor;
        } else if (i == selectedOpponent) {
          GUI.contentColor = selectedColor;
        } else {
          GUI.contentColor = availableColor;
        }
        // The style text colour is set too so the name under the shield gets the same colour as
        // the icon.
        selectStyle.normal.textColor = GUI.contentColor;
        
        if (GUIUtilities.Button(selRect, opponentContent, selectStyle)) {
          selectedOpponent = i;
        }
        // Reset so controls drawn later are not tinted.
        GUI.contentColor = Color.white;
        if (i < opponents.Length - 1) {
          GUILayout.FlexibleSpace();
        }
      }
      
    } else {
      Debug.LogWarning("No old (Arena Magna) league glatorians entered in the InfoController!");
    }
    
    
    GUILayout.Space(5f);
    GUILayout.FlexibleSpace();
    GUILayout.EndHorizontal();
    
    GUILayout.Space(50f);
    
    if (StartGameButton("Challenge", Local.STR["FightCountdown_0"], me, true)) {
      GUIController.get.CloseBlock(me);
      
      InfoController.get.player1 = player1;
      // Uses the stored index directly, so it relies on selectedOpponent being below the number of
      // opponents in the current league.
      InfoController.get.player2 = opponents[selectedOpponent];
      
      LevelLoader.get.Load(Scene.FightArena);
    }
    
        
    GUILayout.EndArea();
    GUI.skin.font = currentFont;
  }
  
  /// <summary>
  /// Returns the width of the widest upper-cased glatorian name in leagues[0], skipping the
  /// player's own avatar, plus 30 pixels. Example: names measuring 80 and 112 pixels give 142.
  /// </summary>
  private float GetOpponentNameWidth(GUIStyle style) {
    float width = 0f;
    
    foreach (GlatorianInfo opponent in InfoController.get.leagues[0].glatorians) {
      if (opponent.id == PlayerProfileController.get.currentProfile.avatar.id) {
        continue;
      }
      float w = style.CalcSize(new GUIContent(opponent.id.ToString().ToUpper())).x;
      if (w > width) {
        width = w;
      }
    }
    
    return width+30f;
  }
  
  /// <summary>
  /// The ContextMenu attribute also allows running this from the component's menu in the Unity
  /// editor.
  /// </summary>
  [ContextMenu("Check for new awards")]
  void CheckForNewAwards() {
    CheckForNewAwards(null);
  }
  
  /// <summary>
  /// When AwardController has new awards, closes the given block at once (if any), shows a
  /// notification counting them and then refreshes the award list. The OK button calls
  /// ShowAwardEffect.
  /// </summary>
  void CheckForNewAwards(GUIController.GUIBlock caller) {
    if (AwardController.get.newAwards.Count > 0) {
      if (caller != null) {
        GUIController.get.CloseBlock(caller, 0f);
      }
      // Picks the singular key for a count of one and the plural key above it, then puts the count
      // in place of "{0}". Example: 3 new awards read the "AwardsUnlocked" text with "{0}"
      // replaced by "3".
      string message = Local.STR["Award" + (AwardController.get.newAwards.Count <= 1 ? "" : "s") + "Unlocked"]
        .Replace("{0}", AwardController.get.newAwards.Count.ToString());
      GUIController.get.ShowNotification(message, Local.STR["Congratulations"],
        new Notification.Option[] {
          Notification.OKButton(Local.STR["OK"], ShowAwardEffect)
        }
      );
      
      AwardController.get.UpdateNewAwards(); //Save current awards
    }
  }
  
  void ShowAwardEffect() {
    // The CreditsShown variable is set before loading, so the credits load only once per save, and
    // only after the "Legend" award is unlocked.
    if (!InfoController.get.IsVariableSet("CreditsShown")
       && AwardController.get.IsAwardUnlocked("Legend")) {
      InfoController.get.SetVariable("CreditsShown");
      LevelLoader.get.Load("Credits");
    }
  }
  
  /// <summary>
  /// Full-screen award list: a headline with the unlocked and total counts, then the awards split
  /// into two scrolling columns, then a bottom row with Back only.
  /// </summary>
  void DrawAwards(GUIController.GUIBlock me) {
    Rect rwin = CameraController.get.screenRect;
    
    GUILayout.BeginArea(rwin, GUI.skin.window);
    
    DrawHeadline(Local.STR["BionicleAwards"], Local.STR["YourCollection"] + " (" + AwardController.get.unlockedAwards.Count + "/" + AwardController.get.awards.Count + ")");
    
    GUILayout.Space(20f);
    
    GUILayout.BeginHorizontal();
    GUILayout.Space(20f);
    
    GUIUtilities.ApplyMouseScroll(ref scrollPosition);
    scrollPosition = GUILayout.BeginScrollView(scrollPosition);
    GUILayout.BeginHorizontal();
    GUILayout.BeginVertical();
    // Splits the awards at Count / 2 - 1 with integer division. Example: 10 awards put indices 0
    // to 3 in the left column and 4 to 9 in the right one.
    DrawAwardRange(0, AwardController.get.awards.Count / 2 - 2);
    GUILayout.EndVertical();
    GUILayout.BeginVertical();
    DrawAwardRange(AwardController.get.awards.Count / 2 - 1, AwardController.get.awards.Count - 1);
    GUILayout.EndVertical();
    GUILayout.EndHorizontal();
    GUILayout.EndScrollView();
    
    GUILayout.Space(20f);
    GUILayout.EndHorizontal();
    GUILayout.Space(20f);
    
    if (StartGameButton("", "", me)) {
      GUIController.get.CloseBlock(me);
    }
    
    GUILayout.EndArea();
  }
  
  /// <summary>
  /// Draws the awards from index first to index last, both included, after sorting them with
  /// Award.Comparer. The sort works on a new list from GetRange, so the AwardController list keeps
  /// its order, and it runs again on each call and GUI pass.
  /// </summary>
  void DrawAwardRange(int first, int last) {
    List<Award> items = AwardController.get.awards.GetRange(0, AwardController.get.awards.Count);
    items.Sort(new Award.Comparer());
    for (int i = first; i <= last; i++) {
      Award award = items[i];
      
      GUILayout.BeginHorizontal();
      
      // Color subtraction in Unity also subtracts alpha, so the alpha is set back from
      // availableColor. Example: availableColor (0.8, 0.6, 0.2, 1) gives (0.2, 0.4, 0.8, 1).
      var afterNeededColor = Color.white - availableColor;
      afterNeededColor.a = availableColor.a;
      // Locked awards get lockedColor; unlocked ones get availableColor, or its inverted colour
      // when the award has a colour picture.
      GUI.contentColor = !award.unlocked ? lockedColor : (!award.colorPicture ? availableColor : afterNeededColor);
      var labelStyle = new GUIStyle(GUI.skin.label);
      if (award.colorPicture && award.unlocked) {
        labelStyle.normal.textColor = availableColor;
      } else {
        labelStyle.normal.textColor = Color.white;
      }
      GUILayout.Box(new GUIContent(" " + award.localizedName, award.picture, award.localizedText), labelStyle);

      GUILayout.EndHorizontal();
    }
    // Reset after the loop so later controls are not tinted with the last award's colour.
    GUI.contentColor = Color.white;
  }
  
  /// <summary>
  /// Full-screen character sheet: background and logo, the avatar's name and league, base stats
  /// with plus and minus buttons, derived effects, this avatar's fight counts and the counts across
  /// all avatars. Closing it saves, and after that the points spent while it was open can no longer
  /// be taken back with the minus buttons.
  /// </summary>
  private void DrawCharacterSheet(GUIController.GUIBlock block) {
  
    /*
     * #### Style Setup ####
     */
    var labelStyle = new GUIStyle(GUI.skin.label);
    labelStyle.alignment = TextAnchor.MiddleCenter;
    labelStyle.normal.textColor = darkRed;
    labelStyle.font = headlineFont;
    
    var nameStyle = new GUIStyle(GUI.skin.label);
    nameStyle.font = nameFont;
  
    Rect rwin = CameraController.get.screenRect;

    // GUI.BeginGroup makes every Rect field used below relative to the screen rect.
    GUI.BeginGroup(rwin);
    
    Rect rimg = new Rect(0, 0, rwin.width, rwin.height);
    GUI.DrawTexture(rimg, characterSheetBackground, ScaleMode.ScaleToFit, true);
    GUI.DrawTexture(mainTitleRect, characterSheetLogo, ScaleMode.ScaleToFit, true);
    
    /*
     * #### Stats Area (Name, Stats & Modifiers) ####
     */  
    GUILayout.BeginArea(statsNameRect);
      
    GUILayout.FlexibleSpace();
    GUILayout.BeginHorizontal();
    GUILayout.Label(Local.STR["Glatorian"] + ":", nameStyle);
    GUILayout.Space(20f);
      
    // The shared name style is recoloured only for this label and then restored, so the label
    // before it keeps its default colour.
    Color buf = nameStyle.normal.textColor;
    nameStyle.normal.textColor = darkRed;
    GUILayout.Label(Local.STR[PlayerProfileController.get.currentProfile.avatar.id.ToString()], nameStyle);
    nameStyle.normal.textColor = buf;
      
    GUILayout.EndHorizontal();
    GUILayout.FlexibleSpace();
    
    GUILayout.BeginHorizontal();
    GUILayout.Label(Local.STR["League"] + ":", nameStyle);
    GUILayout.Space(20f);
      
    Color buf2 = nameStyle.normal.textColor;
    nameStyle.normal.textColor = darkRed;
    // League values start at 0 and the text keys at 1. Example: league 0 reads the "League1"
    // string.
    GUILayout.Label(Local.STR["League" + ((int)PlayerProfileController.get.currentProfile.avatar.bestFightOpponent.league + 1)], nameStyle);
    nameStyle.normal.textColor = buf2;
    GUILayout.EndHorizontal();
    
    GUILayout.EndArea();
    
    // The unused point count is only shown in the heading while points are left or some were spent
    // in this session.
    bool modifyStats = (PlayerProfileController.get.currentProfile.avatar.unusedStatPoints > 0
                        || addedStrength > 0
                        || addedToughness > 0
                        || addedAgility > 0
                        || addedMind > 0);
    string unusedStatString = string.Format(" [{0}]", PlayerProfileController.get.currentProfile.avatar.unusedStatPoints);
    GUI.Label(statsTitleRect, Local.STR["Abilities"] + (modifyStats ? unusedStatString : ""), labelStyle);
    
    DrawStats(statsRect);
    
    DrawStatModifiers(statsModifierRect);
    
    /*
     * #### Info (Effects) ####
     */
    GUI.Label(infoTitleRect, Local.STR["Effects"], labelStyle);

    DrawEffects(statsInfoRect);
    
    /*
     * #### Info 1 (Fight Stats) ####
     */
    GUI.Label(info1TitleRect, Local.STR["YourFightStats"], labelStyle);
    
    DrawFightStats(info1Rect);
    
    /*
     * #### Info 2 (All Time Stats) ####
     */
    GUI.Label(info2TitleRect, Local.STR["AllTime"], labelStyle);
    
    DrawAllTimeStats(info2Rect);
    
    /*
     * #### Close Button ####
     */
    if (GUIUtilities.Button(exitRect, new GUIContent(AssetController.get.GetTexture2DByName("Exit"), Local.STR["Back"]), Styles.get.iconButton)) {
      GUIController.get.CloseBlock(block);
      
      //reset stat modifiers
      addedStrength = 0;
      addedToughness = 0;
      addedAgility = 0;
      addedMind = 0;
      Storage.Execute(new StorageOperation.SimpleSaveGame(), null);
    }

    GUI.EndGroup();
  }
  
  /// <summary>
  /// Lists the four base stats from avatar.stats; each name is drawn as a label-styled button so
  /// its tooltip can show.
  /// </summary>
  private void DrawStats(Rect area) {
    GlatorianAvatarInfo player = PlayerProfileController.get.currentProfile.avatar;
    
    GUILayout.BeginArea(area);
    // strength
    GUILayout.FlexibleSpace();
    GUILayout.BeginHorizontal();
    string strDesc = String.Format(Local.STR["StrengthTooltip_P2"], new object[] {});
    GUIUtilities.Button(new GUIContent(Local.STR["Strength"], strDesc), GUI.skin.label);
    
    GUILayout.FlexibleSpace();
    
    // An empty format string gives the same text as ToString().
    GUILayout.Label(player.stats.strength.ToString(""));
    GUILayout.EndHorizontal();
    
    // toughness
    GUILayout.FlexibleSpace();
    GUILayout.BeginHorizontal();
    string tffDesc = String.Format(Local.STR["ToughnessTooltip_P2"], new object[] {});
    GUIUtilities.Button(new GUIContent(Local.STR["Toughness"], tffDesc), GUI.skin.label);
    
    GUILayout.FlexibleSpace();
    
    GUILayout.Label(player.stats.toughness.ToString());
    GUILayout.EndHorizontal();
    
    // agility
    GUILayout.FlexibleSpace();
    GUILayout.BeginHorizontal();
    string agiDesc = String.Format(Local.STR["AgilityTooltip_P2"], new object[] {});
    GUIUtilities.Button(new GUIContent(Local.STR["Agility"], agiDesc), GUI.skin.label);
    
    GUILayout.FlexibleSpace();
    
    GUILayout.Label(player.stats.agility.ToString());
    GUILayout.EndHorizontal();
    
    // mind
    GUILayout.FlexibleSpace();
    GUILayout.BeginHorizontal();
    string minDesc = String.Format(Local.STR["MindTooltip_P2"], new object[] {});
    GUIUtilities.Button(new GUIContent(Local.STR["Mind"], minDesc), GUI.skin.label);
    
    GUILayout.FlexibleSpace();
    
    GUILayout.Label(player.stats.mind.ToString());
    GUILayout.EndHorizontal();
    GUILayout.FlexibleSpace();
    GUILayout.EndArea();
  }
  
  /// <summary>
  /// Plus and minus buttons for the four stats. Plus moves one unused point into addedStats, as
  /// long as points remain and that stat holds less than half of statTotal (integer division).
  /// Minus moves one point back, but only while the matching session counter is above zero.
  /// </summary>
  private void DrawStatModifiers(Rect area) {
    GlatorianAvatarInfo player = PlayerProfileController.get.currentProfile.avatar;
    // Sum of unused and already spent points, which stays the same as points move between them.
    // Example: 3 unused and addedStats of 2, 0, 0 and 1 give 6, so no stat can go above 3 added
    // points.
    int statTotal = player.unusedStatPoints + player.addedStats.strength + player.addedStats.agility + player.addedStats.toughness + player.addedStats.mind;
    
    GUILayout.BeginArea(area);
    GUILayout.FlexibleSpace();
    
    GUILayout.BeginHorizontal();
    // GUI.enabled affects only the controls drawn while it is set, so it is put back to true after
    // each button.
    GUI.enabled = player.unusedStatPoints > 0 && player.addedStats.strength < statTotal / 2;
    if (GUIUtilities.Button(new GUIContent(""), Styles.get.plus)) {
      player.addedStats.strength += 1;
      addedStrength += 1;
      player.unusedStatPoints -= 1;
    }
    GUI.enabled = true;
    
    GUILayout.FlexibleSpace();
    
    GUI.enabled = addedStrength > 0;
    if (GUIUtilities.Button("", Styles.get.minus)) {
      player.addedStats.strength -= 1;
      addedStrength -= 1;
      player.unusedStatPoints += 1;
    }
    GUI.enabled = true;
    GUILayout.EndHorizontal();
    
    GUILayout.FlexibleSpace();
    
    GUILayout.BeginHorizontal();
    GUI.enabled = player.unusedStatPoints > 0 && player.addedStats.toughness < statTotal / 2;
    if (GUIUtilities.Button("", Styles.get.plus)) {
      player.addedStats.toughness += 1;
      addedToughness += 1;
      player.unusedStatPoints -= 1;
    }
    GUI.enabled = true;
    
    GUILayout.FlexibleSpace();
    
    GUI.enabled = addedToughness > 0;
    if (GUIUtilities.Button("", Styles.get.minus)) {
      player.addedStats.toughness -= 1;
      addedToughness -= 1;
      player.unusedStatPoints += 1;
    }
    GUI.enabled = true;
    GUILayout.EndHorizontal();
    
    GUILayout.FlexibleSpace();
    
    GUILayout.BeginHorizontal();
    GUI.enabled = player.unusedStatPoints > 0 && player.addedStats.agility < statTotal / 2;
    if (GUIUtilities.Button("", Styles.get.plus)) {
      player.addedStats.agility += 1;
      addedAgility += 1;
      player.unusedStatPoints -= 1;
    }
    GUI.enabled = true;
    
    GUILayout.FlexibleSpace();
    
    GUI.enabled = addedAgility > 0;
    if (GUIUtilities.Button("", Styles.get.minus)) {
      player.addedStats.agility -= 1;
      addedAgility -= 1;
      player.unusedStatPoints += 1;
    }
    GUI.enabled = true;
    GUILayout.EndHorizontal();
    
    GUILayout.FlexibleSpace();
    
    GUILayout.BeginHorizontal();
    GUI.enabled = player.unusedStatPoints > 0 && player.addedStats.mind < statTotal / 2;
    if (GUIUtilities.Button("", Styles.get.plus)) {
      player.addedStats.mind += 1;
      addedMind += 1;
      player.unusedStatPoints -= 1;
    }
    GUI.enabled = true;
    
    GUILayout.FlexibleSpace();
    
    GUI.enabled = addedMind > 0;
    if (GUIUtilities.Button("", Styles.get.minus)) {
      player.addedStats.mind -= 1;
      addedMind -= 1;
      player.unusedStatPoints += 1;
    }
    GUI.enabled = true;
    GUILayout.EndHorizontal();
    
    GUILayout.FlexibleSpace();
    GUILayout.EndArea();
  }
  
  /// <summary>
  /// Shows the values derived from the avatar's stats using InfoController's base values and
  /// per-point factors; each caption's tooltip is filled with the factors it relates to.
  /// </summary>
  private void DrawEffects(Rect area) {
    GlatorianAvatarInfo player = PlayerProfileController.get.currentProfile.avatar;
    var lStyle = new GUIStyle(GUI.skin.label);
    lStyle.wordWrap = false;
    
    
    GUILayout.BeginArea(area);
    GUILayout.FlexibleSpace();
    
    GUILayout.BeginHorizontal();
    string strDesc = String.Format(Local.STR["StrengthEffectDescTooltip_P2"], new object[] {
      InfoController.get.strengthLightDamageBonus,
      InfoController.get.strengthHeavyDamageBonus
    });
    GUIUtilities.Button(new GUIContent(Local.STR["StrengthEffectDesc_P2"] + ":", strDesc), GUI.skin.label);
    
    GUILayout.FlexibleSpace();
    
    float tmpDLight = InfoController.get.baseDamageLight;
    float tmpDHeavy = InfoController.get.baseDamageHeavy;
    // Example: a light base damage of 10, a bonus of 0.5 and strength 4 give 12.0.
    tmpDLight += InfoController.get.strengthLightDamageBonus * player.stats.strength;
    tmpDHeavy += InfoController.get.strengthHeavyDamageBonus * player.stats.strength;
    // The "##0.0" format always shows one decimal place and at least one digit before the point.
    GUILayout.Label((tmpDLight.ToString("##0.0") + " / " + tmpDHeavy.ToString("##0.0")), lStyle);
    GUILayout.EndHorizontal();
    
    GUILayout.FlexibleSpace();
    
    GUILayout.BeginHorizontal();
    string tffDesc = String.Format(Local.STR["ToughnessEffectDescTooltip_P2"], new object[] {
      InfoController.get.toughnessHealthBonus,
      InfoController.get.agilityHealthBonus
    });
    GUIUtilities.Button(new GUIContent(Local.STR["ToughnessEffectDesc_P2"] + ":", tffDesc), GUI.skin.label);
    
    GUILayout.FlexibleSpace();
    
    float defHP = InfoController.get.baseHealth;
    // Health uses both toughness and agility. Example: base 100, toughness bonus 5 with toughness
    // 3 and agility bonus 2 with agility 4 give 123.
    defHP += InfoController.get.toughnessHealthBonus * player.stats.toughness + InfoController.get.agilityHealthBonus * player.stats.agility;
    GUILayout.Label(defHP.ToString("##0"), lStyle);
    GUILayout.EndHorizontal();
    
    GUILayout.FlexibleSpace();
    
    GUILayout.BeginHorizontal();
    string agiDesc = String.Format(Local.STR["AgilityEffectDescTooltip_P2"], new object[] {
      InfoController.get.agilityThornaxDamageReduction
    });
    GUIUtilities.Button(new GUIContent(Local.STR["AgilityEffectDesc_P2"] + ":", agiDesc), GUI.skin.label);
    
    GUILayout.FlexibleSpace();
    
    // No base value here: with agility 0 the shown reduction is 0.0.
    float tmpDAgi = InfoController.get.agilityThornaxDamageReduction * player.stats.agility;
    GUILayout.Label(tmpDAgi.ToString("##0.0"), lStyle);
    GUILayout.EndHorizontal();
    
    GUILayout.FlexibleSpace();
    
    GUILayout.BeginHorizontal();
    string minDesc = String.Format(Local.STR["MindEffectDescTooltip_P2"], new object[] {
      InfoController.get.mindThornaxDamageBonus
    });
    GUIUtilities.Button(new GUIContent(Local.STR["MindEffectDesc_P2"] + ":", minDesc), GUI.skin.label);
    
    GUILayout.FlexibleSpace();
    
    float tmpDMin = InfoController.get.baseDamageThornax + player.stats.mind * InfoController.get.mindThornaxDamageBonus;
    GUILayout.Label(tmpDMin.ToString("##0.0"), lStyle);
    GUILayout.EndHorizontal();
    
    GUILayout.FlexibleSpace();
    
    GUILayout.EndArea();
  }
  
  /// <summary>
  /// Fight counts of the active avatar only.
  /// </summary>
  private void DrawFightStats(Rect area) {
    GlatorianAvatarInfo player = PlayerProfileController.get.currentProfile.avatar;
    
    GUILayout.BeginArea(area);
    
    GUILayout.BeginHorizontal();
    GUILayout.Label(Local.STR["FightNr"] + ":");
    GUILayout.FlexibleSpace();
    int total = player.fightsTotal;
    GUILayout.Label(total.ToString());
    GUILayout.EndHorizontal();
    
    GUILayout.FlexibleSpace();
    GUILayout.BeginHorizontal();
    GUILayout.Label(Local.STR["FightWon"] + ":");
    GUILayout.FlexibleSpace();
    int won = player.fightsWon;
    GUILayout.Label(won.ToString());
    GUILayout.EndHorizontal();
    
    GUILayout.FlexibleSpace();
    GUILayout.BeginHorizontal();
    GUILayout.Label(Local.STR["FightLost"] + ":");
    GUILayout.FlexibleSpace();
    GUILayout.Label(player.fightsLost.ToString());
    GUILayout.EndHorizontal();
    
    GUILayout.EndArea();
  }
  
  /// <summary>
  /// Adds up the fight counts of every avatar in the current profile.
  /// </summary>
  private void DrawAllTimeStats(Rect area) {
    int totalFights = 0;
    int totalWon = 0;
    int totalLost = 0;
    
    foreach (var player in PlayerProfileController.get.currentProfile.avatars) {
      totalFights += player.fightsTotal;
      totalWon += player.fightsWon;
      totalLost += player.fightsLost;
    }
    
    GUILayout.BeginArea(area);
    
    GUILayout.FlexibleSpace();
    GUILayout.BeginHorizontal();
    GUILayout.Label(Local.STR["FightNr"] + ":");
    GUILayout.FlexibleSpace();
    GUILayout.Label(totalFights.ToString());
    GUILayout.EndHorizontal();
    
    GUILayout.FlexibleSpace();
    GUILayout.BeginHorizontal();
    GUILayout.Label(Local.STR["FightWon"] + ":");
    GUILayout.FlexibleSpace();
    GUILayout.Label(totalWon.ToString());
    GUILayout.EndHorizontal();
    
    GUILayout.FlexibleSpace();
    GUILayout.BeginHorizontal();
    GUILayout.Label(Local.STR["FightLost"] + ":");
    GUILayout.FlexibleSpace();
    GUILayout.Label(totalLost.ToString());
    GUILayout.EndHorizontal();
    
    GUILayout.EndArea();
  }
  
  /// <summary>
  /// Same layout as DrawAllTimeStats for the spike counts of all avatars in the profile.
  /// </summary>
  private void DrawSpikeStats(Rect area) {
    int totalSpikes = 0;
    int totalWon = 0;
    int totalLost = 0;
    
    foreach (var player in PlayerProfileController.get.currentProfile.avatars) {
      totalSpikes += player.spikesTotal;
      totalWon += player.spikesWon;
      totalLost += player.spikesLost;
    }
    
    GUILayout.BeginArea(area);
    
    GUILayout.BeginHorizontal();
    GUILayout.Label(Local.STR["SpikeNr"] + ":");
    GUILayout.FlexibleSpace();
    GUILayout.Label(totalSpikes.ToString());
    GUILayout.EndHorizontal();
    
    GUILayout.FlexibleSpace();
    GUILayout.BeginHorizontal();
    GUILayout.Label(Local.STR["SpikeWon"] + ":");
    GUILayout.FlexibleSpace();
    GUILayout.Label(totalWon.ToString());
    GUILayout.EndHorizontal();
    
    GUILayout.FlexibleSpace();
    GUILayout.BeginHorizontal();
    GUILayout.Label(Local.STR["SpikeLost"] + ":");
    GUILayout.FlexibleSpace();
    GUILayout.Label(totalLost.ToString());
    GUILayout.EndHorizontal();
    
    GUILayout.EndArea();
  }
  
  /// <summary>
  /// League opponent picker: one column per GlatorianLeague.ID from InfoController.leaguesVulcanus,
  /// side by side in a horizontal scroll view. DrawLeague stores the clicked opponent in
  /// avatar.fightOpponent; Challenge turns it into player2 with GetOpponent and loads the fight
  /// scene.
  /// </summary>
  private void FightOpponent(GUIController.GUIBlock block) {
    Font currentFont = GUI.skin.font;
    GUI.skin.font = fightLeagueFont;
    
    GlatorianAvatarInfo player1 = PlayerProfileController.get.currentProfile.avatar;
    
    Rect rwin = Utilities.ModifyRect(CameraController.get.screenRect, 10, 10, -20, -20);
    
    GUILayout.BeginArea(rwin, GUI.skin.window);
    
      DrawHeadline(Local.STR["GlatorianLeagues"], Local.STR["ChooseOpponent"]);
      
      GUILayout.FlexibleSpace();
    
    leagueScroll = GUILayout.BeginScrollView(leagueScroll);
      GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        foreach (GlatorianLeague.ID id in Enum.GetValues(typeof(GlatorianLeague.ID))) {
          GUILayout.Space(15f);
          DrawLeague(InfoController.get.leaguesVulcanus[(int)id], player1, rwin);
          GUILayout.Space(15f);
        }
        GUILayout.FlexibleSpace();
      GUILayout.EndHorizontal();
    GUILayout.EndScrollView();
    
    GUILayout.FlexibleSpace();
    if (StartGameButton("Challenge", Local.STR["FightCountdown_0"], block)) {
      GUIController.get.CloseBlock(block);
      InfoController.get.player1 = player1;
      InfoController.get.player2 = player1.GetOpponent(InfoController.get.leaguesVulcanus, player1.fightOpponent);
      
      // The tutorial fight scene is loaded the first time only; the flag is set after the Load
      // call.
      LevelLoader.get.Load(!InfoController.get.fightTutorialShown ? Scene.FightGameTutorial : Scene.FightGame);
      InfoController.get.fightTutorialShown = true;
    }
    
    // Editor-only button that records a win against the selected opponent and checks for awards,
    // passing this block so it closes before the notification.
    if (Application.isEditor) {
      Rect rtemp = new Rect(0f, rwin.height - 25, 200f, 25);
      if (GUIUtilities.Button(rtemp, "Cheat (win fight)", Styles.get.defaultButton)) {
        player1.WinFight(null, selectedGlatorian, player1.GetOpponent(InfoController.get.leaguesVulcanus, player1.fightOpponent).id);
        CheckForNewAwards(block);
      }
    }
    
    GUILayout.EndArea();
    GUI.skin.font = currentFont;
  }
  
  /// <summary>
  /// Draws one league column. The column is enabled only when the avatar's best league is at or
  /// beyond this one. Glatorians are read from the end of the array, which is the bottom of the
  /// league, skipping the avatar's own entry; each remaining one gets a position counted from 0 at
  /// that end.
  /// </summary>
  private void DrawLeague(GlatorianLeague league, GlatorianAvatarInfo avatar, Rect screen) {
    bool drawAll = avatar.bestFightOpponent.league >= league.leagueID;
    
    GUIStyle labelStyle = new GUIStyle(GUI.skin.label);
    labelStyle.alignment = TextAnchor.MiddleCenter;
    
    GUIStyle buttonStyle = new GUIStyle(GUI.skin.button);
    // All button states share the empty normal state, so the shield shows no button background and
    // only its colour changes.
    buttonStyle.normal = GUIStyle.none.normal;
    buttonStyle.active = buttonStyle.normal;
    buttonStyle.hover  = buttonStyle.normal;
    buttonStyle.alignment = TextAnchor.MiddleCenter;
    
    GUIStyle leagueStyle = new GUIStyle(Styles.get.framedBox);
    if (drawAll) {
      // Setting hover equal to normal stops the frame from changing under the pointer in enabled
      // columns.
      leagueStyle.hover = leagueStyle.normal;
    }
    
    GUI.enabled = drawAll;
    GUILayout.BeginVertical(leagueStyle, GUILayout.Width(GetLeagueWidth(labelStyle)));
    
      GUILayout.Label(GetLeagueName(league.leagueID), labelStyle, GUILayout.ExpandWidth(true));
      GUILayout.Box("", Styles.get.seperatorLine, GUILayout.Height(1), GUILayout.ExpandWidth(true));
      GUILayout.Space(5f);

      int position = league.glatorians.Length;
      // league start from bottom
      for (int i = league.glatorians.Length - 1; i >= 0; i--) {
        GlatorianInfo opponent = league.glatorians[i];
        if (opponent.id != avatar.id) {
          position--;
          
          // Example: 5 glatorians with the avatar at index 2 give index 4 position 0, index 3
          // position 1, index 1 position 2 and index 0 position 3.
          GlatorianLeague.Position thisPosition = (GlatorianLeague.Position)(league.glatorians.Length - 1 - position);
          // A slot can be picked if the avatar's best league is past this one, or if this slot's
          // position is at or above the best position.
          bool isVisited = avatar.bestFightOpponent.league > league.leagueID || avatar.bestFightOpponent.position <= thisPosition;
          GUI.enabled = drawAll && isVisited;
          
          string name = opponent.id.ToString();
          GUIContent opponentButton = new GUIContent(AssetController.get.GetTexture2DByName(string.Format("{0}Shield", opponent.id.ToString())), name);
          
          GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            Rect buttonRect = GUILayoutUtility.GetRect(opponentButton, buttonStyle, GUILayout.ExpandWidth(false));
            GUILayout.FlexibleSpace();
          GUILayout.EndHorizontal();
          
          if (GUI.enabled) {
            //to local coordinates is only correct for selectOpponentWindow
            Vector2 mousePos = new Vector2(Input.mousePosition.x - screen.x, Screen.height - Input.mousePosition.y - screen.y);
            if (Utilities.RectContainsPoint(buttonRect, mousePos)) {
              GUI.contentColor = hoverColor;
            } else if (avatar.fightOpponent.league == league.leagueID && avatar.fightOpponent.position == thisPosition) {
              GUI.contentColor = selectedColor;
            } else {
              GUI.contentColor = availableColor;
            }
          } else {
            GUI.contentColor = lockedColor;
          }
          
          // The button is drawn even when disabled; GUI.enabled false stops it from returning
          // true.
          if (GUIUtilities.Button(buttonRect, opponentButton, buttonStyle)) {
            avatar.fightOpponent.league = league.leagueID;
            avatar.fightOpponent.position = thisPosition;
          }
          
          GUI.contentColor = Color.white;
        }
      }

      GUILayout.Space(5f);
    
    GUILayout.EndVertical();
    GUI.enabled = true;
  }
  
  /// <summary>
  /// Widest league name across all league IDs plus 30 pixels, so every column has the same width.
  /// </summary>
  private float GetLeagueWidth(GUIStyle style) {
    float width = 0f;
    
    foreach (GlatorianLeague.ID id in Enum.GetValues(typeof(GlatorianLeague.ID))) {
      float w = style.CalcSize(new GUIContent(GetLeagueName(id))).x;
      if (w > width) {
        width = w;
      }
    }
    
    return width+30f;
  }
  
  private string GetLeagueName(GlatorianLeague.ID id) {
    // League IDs start at 0 and keys at 1, then the text is upper-cased. Example: ID 2 reads
    // "League3".
    return Local.STR[string.Format("League{0}", (int)id + 1)].ToUpper();
  }
  
  /// <summary>
  /// Centered row of destinations: league fights, Arena Magna, the dwelling scene and Back. Scene
  /// changes close the block at once with a delay of 0 before loading.
  /// </summary>
  private void DrawExitMenu(GUIController.GUIBlock block) {
    Rect rwin = CameraController.get.screenRect;
    
    GUILayout.BeginArea(rwin);
    
    GUIUtilities.BeginCenter();
    GUILayout.BeginHorizontal(GUI.skin.window);
    
    if (GUIUtilities.Button(new GUIContent(AssetController.get.GetTexture2DByName("VulcanusArena"), Local.STR["FightGame"]), Styles.get.iconButton)) {
      GUIController.get.CloseBlock(block);
      GUIController.get.ShowBlock(FightOpponent, true);
    }
    GUILayout.Space(15f);
    
    // Arena Magna is enabled when both the "Veteran" and "RoundTable" awards are unlocked, or when
    // the UnlockArenaMagna variable is set.
    GUI.enabled = AwardController.get.IsAwardUnlocked("Veteran");
    GUI.enabled &= AwardController.get.IsAwardUnlocked("RoundTable");
    GUI.enabled |= InfoController.get.IsVariableSet("UnlockArenaMagna");
    if (GUIUtilities.Button(new GUIContent(AssetController.get.GetTexture2DByName("Arena"), Local.STR["ArenaMagna_Tooltip"]), Styles.get.iconButton)) {
      GUIController.get.CloseBlock(block, 0f);
      LevelLoader.get.Load("ShowRoom");
    }
    GUI.enabled = true;
    GUILayout.Space(15f);
    
    if (GUIUtilities.Button(new GUIContent(AssetController.get.GetTexture2DByName("Tents"), Local.STR["TalkGame"]), Styles.get.iconButton)) {
      GUIController.get.CloseBlock(block, 0f);
      LevelLoader.get.Load("VulcDwelling");
    }
    GUILayout.Space(15f);
    
    if (GUIUtilities.Button(new GUIContent(AssetController.get.GetTexture2DByName("Exit"), Local.STR["Back"]), Styles.get.iconButton)) {
      GUIController.get.CloseBlock(block);
    }
    
    GUILayout.EndHorizontal();
    GUIUtilities.EndCenter();
    
    // Editor-only shortcut to the same scene, with no award check.
    if (Application.isEditor && GUILayout.Button("Load showroom for Arena Magna")) {
      GUIController.get.CloseBlock(block, 0f);
      LevelLoader.get.Load("ShowRoom");
    }

    GUILayout.EndArea();
  }
  
  private void ShowOptions() {
    // Options.ResetShadow is called before the block opens, and the options controls write into
    // Options.shadow, which is only applied on Close or Credits.
    if (optionsBlock == null) {
      Options.ResetShadow();
      optionsBlock = GUIController.get.ShowBlock(DrawOptions, true);
    }
  }
  
  /// <summary>
  /// Options window: quality and volume side by side, the key bindings, then the version, Credits
  /// and the Cancel and Close buttons.
  /// </summary>
  private void DrawOptions(GUIController.GUIBlock block) {
    //init
    headlineLabel = new GUIStyle(GUI.skin.label);
    headlineLabel.alignment = TextAnchor.MiddleCenter;
    headlineLabel.normal.textColor = darkRed;
    headlineLabel.font = headlineFont;
    
    //draw
    GUILayout.BeginArea(Utilities.Scale(CameraController.get.screenRect, 0.95f, true));
      GUIUtilities.BeginCenter();
        GUILayout.BeginVertical(GUI.skin.window);
          GUILayout.BeginHorizontal();
            DrawQuality();
            GUILayout.Space(10f);
            DrawSound();
          GUILayout.EndHorizontal();
          GUILayout.Space(10f);
          DrawKeyBindings();
          GUILayout.Space(10f);
          GUILayout.BeginHorizontal();
            DrawVersion();
            GUILayout.FlexibleSpace();
            if (GUIUtilities.Button(Local.STR["Credits"])) {
              // Changes are applied before leaving for the credits so they are not lost with the
              // block.
              if (Options.hasChanges) {
                Options.Apply(Options.shadow);
              }
              HideOptions();
              LevelLoader.get.Load("Credits");
            }
            GUILayout.Space(10f);
            DrawClose();
          GUILayout.EndHorizontal();
        GUILayout.EndVertical();
      GUIUtilities.EndCenter();
    GUILayout.EndArea();
  }
  
  private void DrawQuality() {
    GUILayout.BeginVertical(GUI.skin.box);
      GUILayout.Label(Local.STR["QualityLevel"] + ":", headlineLabel);
      // The slider float is rounded to a whole level from 0 to 5. Example: 2.6 gives level 3.
      Options.shadow.qualityLevel = Mathf.RoundToInt(GUILayout.HorizontalSlider(Options.shadow.qualityLevel, 0, 5));
      GUILayout.BeginHorizontal();
        GUILayout.Label(Local.STR["Fastest"]);
        GUILayout.FlexibleSpace();
        GUILayout.Label(Local.STR["Best"]);
      GUILayout.EndHorizontal();
    GUILayout.EndVertical();
  }
  
  private void DrawSound() {
    GUILayout.BeginVertical(GUI.skin.box);
      GUILayout.Label(Local.STR["MasterVolume"] + ":", headlineLabel);
      // Volume is written straight to AudioController rather than to Options.shadow, so it changes
      // at once and Cancel does not undo it.
      AudioController.get.masterVolume = GUILayout.HorizontalSlider(AudioController.get.masterVolume, 0, 1);
      GUILayout.BeginHorizontal();
        // Two blank labels give this box the same height as the quality box next to it.
        GUILayout.Label(" ");
        GUILayout.FlexibleSpace();
        GUILayout.Label(" ");
      GUILayout.EndHorizontal();
    GUILayout.EndVertical();
  }
  
  
  private void DrawKeyBindings() {
    GUILayout.BeginVertical(GUI.skin.box);
      GUILayout.BeginHorizontal();
        GUILayout.Label(Local.STR["Key"], headlineLabel, GUILayout.MinWidth(120f));
        GUILayout.FlexibleSpace();
        GUILayout.Label(Local.STR["FightGame"], headlineLabel);
      GUILayout.EndHorizontal();
      GUIUtilities.ApplyMouseScroll(ref keyScroll);
      keyScroll = GUILayout.BeginScrollView(keyScroll);
        foreach (KeyBindingSet.KeyBinding binding in Options.shadow.keyBindings.listOfBindings) {
          // The first binding, found by comparing references, gets no gap above it and every other
          // one gets 5 pixels.
          GUILayout.Space(binding == Options.shadow.keyBindings.listOfBindings[0] ? 0 : 5);
          DrawKeyBinding(binding);
        }
      GUILayout.EndScrollView();
    GUILayout.EndVertical();
  }
  
  /// <summary>
  /// Draws one binding only when a localized string exists for its name; clicking the key opens a
  /// KeyInputWindow that edits Options.shadow's bindings for that name.
  /// </summary>
  private void DrawKeyBinding(KeyBindingSet.KeyBinding binding) {
    var buttonStyle = new GUIStyle(GUI.skin.button);
    buttonStyle.alignment = TextAnchor.MiddleCenter;
    var labelStyle = new GUIStyle(GUI.skin.label);
    labelStyle.alignment = TextAnchor.MiddleLeft;
    GUILayout.BeginHorizontal();
      if (Local.STR.ContainsKey(binding.name)) {
        if (GUIUtilities.Button(binding.binding, buttonStyle, GUILayout.MinWidth(120f))) {
          GUIController.get.ShowWindow(new KeyInputWindow(Local.STR["BindingTitle"], Options.shadow.keyBindings, binding.name), true);
        }
        GUILayout.FlexibleSpace();
        GUILayout.Label(Local.STR[binding.name], labelStyle, GUILayout.ExpandHeight(true));
      }
    GUILayout.EndHorizontal();
  }
  
  private void DrawVersion() {
    GUILayout.Label(Local.STR["Version"] + ":");
    GUILayout.Space(5f);
    GUILayout.Label(Options.get.version);
  }

  /// <summary>
  /// Cancel closes without applying the shadow; Close applies it first when Options reports
  /// changes. Both save through HideOptions.
  /// </summary>
  private void DrawClose() {
    GUILayout.BeginHorizontal();
      if (GUIUtilities.Button(Local.STR["Cancel"])) {
        HideOptions();
      }
      GUILayout.Space(10f);
      if (GUIUtilities.Button(Local.STR["Close"])) {
        if (Options.hasChanges) {
          Options.Apply(Options.shadow);
        }
        HideOptions();
      }
    GUILayout.EndHorizontal();
  }

  /// <summary>
  /// Does nothing when no options block is open, so a second call neither closes nor saves.
  /// </summary>
  private void HideOptions() {
    if (optionsBlock != null) {
      GUIController.get.CloseBlock(optionsBlock);
      optionsBlock = null;
      Storage.Execute(new StorageOperation.SimpleSaveGame()); //simple save after options
    }
  }
  
  private void ShowTutorial() {
    if (tutorialBlock == null) {
      tutorialBlock = GUIController.get.ShowBlock(DrawTutorial, true);
    }
  }
  
  /// <summary>
  /// Draws the keyboard picture scaled to fit the screen, with an exit button at tutorialExitRect.
  /// </summary>
  private void DrawTutorial(GUIController.GUIBlock block) {
    Rect rwin = CameraController.get.screenRect;
    
    Rect rimg = new Rect(0, 0, rwin.width, rwin.height);
    GUI.DrawTexture(rimg, keyboardTexture, ScaleMode.ScaleToFit, true);
    
    if (GUIUtilities.Button(tutorialExitRect, new GUIContent(AssetController.get.GetTexture2DByName("Exit"), Local.STR["Back"]), Styles.get.iconButton)) {
      GUIController.get.CloseBlock(block);
      tutorialBlock = null;
    }
  }
  
  /// <summary>
  /// Opens the code-entry box unless it is already open.
  /// </summary>
  private void ShowUnlockGlatorian() {
    if (unlockBlock == null) {
      unlockBlock = GUIController.get.ShowBlock(DrawUnlock, true);
    }
  }
  
  /// <summary>
  /// Code-entry box. The text field is focused on every pass so typing goes straight into it.
  /// Activate, Enter or Return compares the upper-cased code with a fixed set of codes, applies the
  /// matching change, then closes the box and clears the code; a code not in the set only closes
  /// the box.
  /// </summary>
  private void DrawUnlock(GUIController.GUIBlock block) {
    Rect rwin = CameraController.get.screenRect;
    
    GUILayout.BeginArea(rwin);
    GUIUtilities.BeginCenter();
    GUILayout.BeginVertical(GUI.skin.window, GUILayout.Width(400f));
    GUILayout.Label(Local.STR["ActivateText"]);
    // The control name must be set before the text field is drawn so FocusControl can find it.
    GUI.SetNextControlName("TextField");
    GUI.FocusControl("TextField");
    code = GUILayout.TextField(code, GUILayout.Width(360));
    GUILayout.Space(5f);
    GUILayout.BeginHorizontal();
    GUILayout.FlexibleSpace();
    if (GUIUtilities.Button(Local.STR["Activate"]) || GUIUtilities.HotkeyRaw("enter") || GUIUtilities.HotkeyRaw("return")) {
      switch (code.ToUpper()) {
      case "57RN1S":
        // Concatenating an enum gives its name, so this variable is "League" followed by the enum
        // member name and " completed".
        InfoController.get.SetVariable("League" + GlatorianLeague.ID.LEAGUE_FIVE + " completed");
        SaveAndUpdate();
        break;
      case "73G3LU":
        InfoController.get.SetVariable("League" + GlatorianLeague.ID.LEAGUE_FOUR + " completed");
        SaveAndUpdate();
        break;
      case "4CK4RG":
        InfoController.get.SetVariable("League" + GlatorianLeague.ID.LEAGUE_THREE + " completed");
        SaveAndUpdate();
        break;
      case "V457U5":
        InfoController.get.SetVariable("League" + GlatorianLeague.ID.LEAGUE_TWO + " completed");
        SaveAndUpdate();
        break;
      case "BLUK11":
        InfoController.get.SetVariable("League" + GlatorianLeague.ID.LEAGUE_ONE + " completed");
        SaveAndUpdate();
        break;
      case "M74NU1":
        break;
      case "C1U8M4G":
        InfoController.get.SetVariable("UnlockArenaMagna");
        SaveAndUpdate();
        break;
      case "M4XFUN":
        // Each of these two codes adds 2 unused stat points once per save; a variable with the
        // same name as the code blocks a second use.
        if (!InfoController.get.IsVariableSet("M4XFUN")) {
          InfoController.get.SetVariable("M4XFUN");
                  
          PlayerProfileController.get.currentProfile.avatar.unusedStatPoints += 2;
          SaveAndUpdate();
        }
        break;
      case "CUTZ96":
        if (!InfoController.get.IsVariableSet("CUTZ96")) {
          InfoController.get.SetVariable("CUTZ96");
          
          PlayerProfileController.get.currentProfile.avatar.unusedStatPoints += 2;
          SaveAndUpdate();
        }
        break;
      case "5R30N4":
        // Works only in the editor; in a built game this code closes the box with no change.
        if (Application.isEditor) {
          InfoController.get.SetVariable("League" + GlatorianLeague.ID.LEAGUE_ONE + " completed");
          InfoController.get.SetVariable("League" + GlatorianLeague.ID.LEAGUE_TWO + " completed");
          InfoController.get.SetVariable("League" + GlatorianLeague.ID.LEAGUE_THREE + " completed");
          InfoController.get.SetVariable("League" + GlatorianLeague.ID.LEAGUE_FOUR + " completed");
          InfoController.get.SetVariable("League" + GlatorianLeague.ID.LEAGUE_FIVE + " completed");
          SaveAndUpdate();
        }
        break;
      }
      GUIController.get.CloseBlock(block);
      unlockBlock = null;
      code = "";
    }
    GUILayout.Space(5f);
    if (GUIUtilities.Button(Local.STR["Close"])) {
      GUIController.get.CloseBlock(block);
      unlockBlock = null;
      code = "";
    }
    GUILayout.EndHorizontal();
    GUILayout.EndVertical();
    GUIUtilities.EndCenter();
    GUILayout.EndArea();
  }
  
  /// <summary>
  /// Saves, then sends the same "GlatorianSelected" signal that Signal handles, so the shown model
  /// is updated from the profile's avatar.
  /// </summary>
  private void SaveAndUpdate() {
    Storage.Execute(new StorageOperation.SimpleSaveGame());
    GameController.get.SendSignal("GlatorianSelected");
  }
}
