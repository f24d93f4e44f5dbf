using UnityEngine;

/// <summary>
/// Settings are static fields, not constants, so any script can change them at runtime and every
/// later reader sees the change. Each launch starts again from these initializers.
/// </summary>
public class StaticStrings
{

    //============================================
    public static string Server;
    //Bazowa Nazwa aplikacji
    public static string GameName = Application.identifier;
    //Twój numer ID aplikacji android pobrany z konsoli admob
    public static string AdmobKey = "";
    //Kolejność w jakiej mają być wyświetlane reklamy 0=admob, 1=unity, 2=applovin 
    public static bool EnableGoogleRewardedVideo_id1 = false;
    //do not use. 
    public static bool EnableVungleRewardedVideo_id2 = false;
    //zastosowuj na false gdy używasz admoba
    public static bool EnableUnityRewardedVideo_id3 = true;
    //Do not use. 
    public static bool EnableVungleANdAdmobRewardedVideo_id4 = false;
    //Do not use.
    public static bool EnableVungleANdApplovinRewardedVideo_id5 = false;
    //Do not use. 
    public static bool EnableVungleANdUnityRewardedVideo_id6 = false;
    //Do not use. 
    public static bool ForceReplaceInterstApplovinWithVungle_id1 = false;
    //Do not use. 
    public static bool ForceReplaceInterstApplovinWithUnity_id2 = false;
    //Do not use.
    public static bool ForceInterstApplovinAndVungleBoth_id3 = false;
    //Do not use.
    public static bool ForceInterstUnityAndVungleBoth_id4 = true;
    //IMPORTANT. Co którą śmierć ma wyświetlić się reklama 
    public static int ShowAdsEachDeath = 1;
    //Do not Change 
    public static int ShowAdsEachDeathCounter = 1;
    //Do not Changer 
    public static bool is_InitializeSdk = false;
    //Do not Change 
    public static int TotaleAdsShow = 0;
    //Do not Change 
    public static int NextReduceAt = 10;

    //IMPORTANT. Kolejność reklam na admoba 
    public static int AdmobOrder = 0;
    //IMPORTANT. Kolejność wyświetlania reklam na applovin
    public static int ApplovinOrder = 2;
	
    //IMPORTANT. Ile poziomów ma być zaliczone do wyświetlenia kolejnego filmiku  0,1 - writes after a ShowAdsEach 1 level is complete. 2 (always after 0)
    public static int ShowAdsEach = 1;

    //Do not Change -> zamiennie z ShowAdsEachDeath
    public static bool CountLevelComplete = false;
    //Do not Change -> przypisana do Reduce_If_Level_Complete_Count_Small_Than_StartReduceAfter()
    public static bool Reduce = false;
    //Od którego poziomu zacząć redukować reklamy aż do ShowAdsEach
    public static int StartReduceAfter = 4;
    //IMPORTANT. Zmniejszaj co n poziomów
    public static int ReduceFrequency = 1;
    //IMPORTANT. Ile poziomów ma minąć zanim odmrozimy reklamy
    public static int ReduceAgainEach = 4;  /// 2 == gen one ad block seccond time. 3 = one ad block three times etc
  

    //IMPORTANT. (Android) Ogłoszenia z wynagrodzeniem nakłada wszystkie poniższe stoły 
    //IMPORTANT. (Android) AdMob dla wideo z nagrodą: jeśli używasz AdMobsa, pamiętaj, aby uzyskać identyfikator aplikacji dla AdMob 
    public static string AdmobRewardUnitIdAndroid = "";

    //IMPORTANT. (IOS) AdMob dla wideo z nagrodą: jeśli używasz AdMobsa, pamiętaj, aby uzyskać identyfikator aplikacji dla AdMob 
    public static string AdmobRewardUnitIdIos = "";

    //IMPORTANT. Ile sekund musi miną zanim przydzielimy monety jeśli reklama będzie niedostępna w razie problemów z internetem. Ustaw wartość '0' jeśli nie chcesz używać wymuszania otrzymania punktów
    public static int ForceRewardUserAfterDelay = 15;

    //IMPORTANT 'true', następny poziom zostanie oznaczony jako ukończony. 
    public static bool EnableSkipLevelNextTime = false;
    //Ustaw intensywność Ekranowego koloru zmianie na niższą aby ułatwić rozgrywkę
    public static float UI_Alpha = 0.5f;
    //Nie zmieniaj !
    public static int ProtectLoops = 16;
    //Opcja wykluczenia EKranowej kontroli, device który nie obsługują tej opcji mogą być problemem 
    public static bool EnableOnScreenControls = true;
    //IMPORTANT Pozwala ustawić płynność ramki na określonym device Increazes = lepsza gra. Decrease = lepsza wydajność. Pozostaw 60 FPS jeśli nie wiesz o co chodzi.
    public static int TargetFrameRate = 60;
    
    //IMPORTANT Czas w sekundach znany jako TIMEout ma znaczenie jako szacunek na zakończenie gry lub poziomu
    public static int TimeForLevel = 400;
    //Gdy reszta czasu reprezentowana jest w odniesieniu do sekund. Zakładając, że 10 gwałtownie z lewej strony.
    public static int PlayHurryUpSoundWhenTime = 50;
    //Dotyczy wyłącznie umieszczania Twojej aplikacji w iTunes Connect ID może zostać znaleziony w adresie strony internetowej ' itms://appstore... /app/ID...'
    public static string RateButtonAppleID = "YOUR_APPLE_APP_ID";
    //True redirect na Play Store Page Lub na AppStore Page aby ocenić Twoją gre
    public static bool EnableRateDialog = true;
    //Po liczbie udanych poziomów odprawa pokaże "Oceń to jako następne okno dialogowe"      .... liczba pomaga gromadzić tyle feedbacków dla Twojej gry Pamiętaj, że to tylko FUsed SHOW
    //Startuje od: Gdy zaliczyłeś 7 poziomów i powinienem wyświetlić poniższe okno
    public static int ShowRateDialogEvery = 7;

    // Wypelnij wszystkimi dostepnymi poziomami demo - nowe poziomy beda nawazane na świat BONUSOWY
    // Poziomy 1-10 dostepne w wersji demo
    // Instruction - Wypełnij wilelokrotnościę 10
    // Przyklad - 20, 30, 40, 50, 60, 70, 80, 90, 100, 110
    public static int RacAvailableLevelsCount = 10;

    // Dodaj w grze wszystkie poziomy. Wymagane zapłacenie w sklepie aby grać!
    // 10 + 10 DEMO = TO JEST MINIMUM-LEVELS-COUNT 
    public static int LevelsCount = 80;

    //Pozwala graczom grać w gre bez limitu poziomów, które zostaną odblokowane LevelsCount/2;
    public static bool UnlockAllLevels = false;

    /// <summary>
    /// When true, rac_btn fires every weapon whatever its stock.
    /// </summary>
    public static bool UnlimitedWeapons = false;

    //Jeśli ustawiony na true, wszystkie bronie są resetowane je po zrestatowaniu poziomu
    public static bool ResetWeaponseAfterRestart = true;

    //Wskazuje jak dużo broni użytkownik otrzymuje za każdym razem, gdy aplikacja zostanie uruchomiona ponownie
    public static int Leaser_DefaultVal = 3;
    /// <summary>
    /// GameManager.Reset copies this and the neighbouring defaults into BombVal, FlameVal and
    /// LeaserVal. A value below 1 makes a click on that weapon's button dim it instead of firing.
    /// </summary>
    public static int Bombr_DefaultVal = 3;
    public static int Flame_DefaultVal = 3;

    // Show all rows in Levels Menu window
    public static bool ShowAllLevels = false;
    public static float LevelsMenuMaxScrollRight = 0 ;

    // 100% Zawsze wymuszaj sprawdzenie dostepności urzadzenia aktywnego internetu.
    // Pamietaj ze niektóre UrzadzeniaAndroid  beda blokowane przez to w GRZE 
    public static bool ForceUserActiveInternet = false;



    //Wszystkie Przechowywane 'Dane' przechowywane jako PlayerPrefs pod tymi kluczami
    public static string PrefsCoins = "COINS";
    /// <summary>
    /// Saved data lives in PlayerPrefs under these keys. Renaming a key after release leaves the
    /// values saved under the old key unread, so existing players lose them.
    /// </summary>
    public static string PrefsPoints = "POINTS";
    public static string PrefsStars = "STARS";
    public static string PrefsUnlockedLevels = "UNLOCKED_LEVELS";
    public static string PrefsPlayerState = "PLAYER_STATE";
    public static string PrefsMaxUnlockedLvl = "MAX_UNLOCKED_LVL";
    public static string PrefsPlayerRemovedAds = "PLAYER_REMOVED_ADS";
    public static string PrefsPlayerSoundEnabled = "SOUND_ENABLED";
    public static string PrefsRateDialog = "RATE_DIALOG_SHOW_COUNT";
    /// <summary>
    /// RateGUIController writes 1 here from both the OK and the Never buttons.
    /// </summary>
    public static string PrefsRateWasDone = "RATE_WAS_DONE";
    public static string PrefsCookiesDialogDisplayed = "COOKIES_DISPLAYED";
    
    //IMPORTANT Pokazać, czy wyświetlić w sklepie wiele zakupów w aplikacji
    public static bool ShowIAPItemsInStore = false;
    
    //Ilosc monet - wypłata za reklame
    public static int StorePriceCoinsRewardForWatchVideo = 30;
    public static int StorePriceStrawberry = 200;
    public static int StorePriceLollipop = 300;
    public static int StorePriceShield = 250;
    public static int StorePriceShowHidden = 300;
    /// <summary>
    /// Coins granted per purchase. The numbers match those inside the product IDs below: 2000,
    /// 10000 and 30000.
    /// </summary>
    public static int StoreIAP1Coins = 2000;
    public static int StoreIAP2Coins = 10000;
    public static int StoreIAP3Coins = 30000;

    public static string StoreCoinsText = "Coins";
    public static string StorePriceRemoveAdsText = "RemoveAds";
    public static string StorePriceWatchVideo = "Watch Video";
    public static string StorePriceStrawberryText = "Strawberry";
    public static string StorePriceLollipopText = "Lollipop";
    public static string StorePriceShieldText = "Shield";
    public static string StorePriceShowHiddenText = "Show hidden blocks";
    public static string NoVideoAdText = "Sorry! There are no video at this moment";

    //IMPORTANT. Pozwala potwierdzić zakupy. to potrzebne do przetworzenia ,Zakupy w aplikacji ale uprzednio musisz ustawić produkty w App Store Connect
    //Ustawiając IAS should tak jak znajdują się w 'iTunes Connect' jak również w 'Google Play konsoli'
    public static string SKU_IAP_REMOVE_ADS = "ba_removeads";
    /// <summary>
    /// Only the string value has to match the product ID set up in the store console. The number in
    /// the field name plays no part.
    /// </summary>
    public static string SKU_IAP_1000_COINS = "ba_2000coins";
    public static string SKU_IAP_5000_COINS = "ba_10000coins";
    public static string SKU_IAP_10000_COINS = "ba_30000coins";

    //Pokaż/Ukryj ciasteczka  okno dialogowe
    public static bool showCookiesDialog = true;
    //Cookies Dialog Title
    public static string cookiesDialogTitle = "Cookies";
    //Cookies Dialog Message
    public static string cookiesDialogMessage = "We use device IDs to personalize content and ads to offer functionality and analyze social media movement. Such identifiers and other information from your device we provide to social, advertising and analytical partners.";
    //Cookies Url Link
    public static string cookiesPolicyUrl = "http://www.google.com/intl/pl/policies/privacy/partners/";
    //Cookies Dialog Read More Button
    public static string cookiesReadMoreButton = "Read more";
    //Cookies Dialog OK Button
    public static string cookiesOkButton = "OK";
    //IMPORTANT. ZMIANA języka aplikacji. Ustaw Tragetowe kraje w konsoli developera i uaktualnij swoje apk kraje.
    public static string getReadyText = "Get Ready!\nLevel";
    public static string loadingText = "Loading...";
    public static string pauseText = "PAUSED";
    public static string timeoutText = "TIMEOUT";
    public static string gameOverText = "YOU DIED !";
    public static string levelCompleteText = "LEVEL COMPLETE";
    public static string gameFinishedText = "GAME FINISHED";
    public static string scoreLevelCompleteText = "Score:";
    public static string highscoreText = "HIGHSCORE:";
    public static string newHighscoreText = "NEW HIGHSCORE!!!";
    public static string scoreText = "Score:";
    public static string timeText = "Time:";
    public static string coinsText = "Coins:";
    public static string purchaseCompleteText = "Purchase complete!";
    public static string purchaseFailedText = "Not enought coins!";
    public static string hurryUpText = "Hurry Up!!!";
    /// <summary>
    /// RateGUIController copies these into its labels once, in Start. Changes made later do not
    /// reach a dialog that has already started.
    /// </summary>
    public static string RateDialogText = "Do you like this game?\nPlease rate it 5 stars :-)";
    public static string RateDialogOkText = "OK";
    public static string RateDialogLaterText = "Later";
    public static string RateDialogNeverText = "Never";

}
