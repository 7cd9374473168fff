/*
 * Runs a tap-in-order game as an integer state machine stepped in Update. Three balls (tUno, tDue,
 * tTre) drift toward random screen-grid targets and must be tapped in the order one, two, three
 * before the current looping clip ends. Start scales pixel sizes to the screen, then parks in
 * state 0 until the object in stateMachine reports state 20; game over hands control back by
 * writing 40 there. Each frame the movement, input and result states run in turn. The separation
 * and target helpers rewrite the shared tony* screen targets and vittorio* world targets, and
 * OnGUI draws score, timer bar and hearts from the same fields.
 */
using UnityEngine;

public class sc_mainframe_taptre : MonoBehaviour
{

    /// <summary>
    /// Must carry an sc_state_machine; its stato of 20 lets this script advance, and state 300 here
    /// writes 40 into it.
    /// </summary>
    public GameObject stateMachine;

    public bool mouseDebug;

    public static bool musicOFF;
    public static bool sfxOFF;

    public Transform pavimento;
    public Vector3 scalePavimento;
    public float timeScaleCheck;

    public GUISkin guiSkin;
    public Texture crocino;
    public Texture rossoBar;
    public Texture verdeBar;
    public float bordinoSu;
    public Texture cuoricino;
    public float cuoricinoLarge;
    public GameObject punti;
    /// <summary>
    /// Cached in Start from punti; OnGUI rewrites its text with either the ramping bonus score or
    /// puntiTot.
    /// </summary>
    tk2dTextMesh puntiS;
    public GameObject puntiPrefab;
    public GameObject roundPrefab;

    public Texture bomb;
    public float bombLarge;
    public float altezzaBar;

    public int pixelCrocino;

    /// <summary>
    /// After Mescola this holds a permutation of 0..8, and its first three entries give the three
    /// balls three different grid cells, so it needs at least nine elements.
    /// </summary>
    public int[] arraNove;
    private int rando;
    private int cache;

    public AudioClip[] loopAudio;
    public float pitch;

    public Material matTriangolo;

    public Transform roundMarker;
    public Transform levelMarker;

    public GameObject soundRiparte;
    public GameObject scoppio;

    public GameObject cerchioWrong;
    public GameObject cerchioPreso;

    public GameObject soundSbaglio;

    public Color colorUno, colorDue, colorTre;

    public Material materialUno, materialDue, materialTre;

    public GameObject npUno, npDue, npTre;

    public GameObject eggUno, eggDue, eggTre;
    public GameObject eggPalettoUno, eggPalettoDue, eggPalettoTre;

    public GameObject puntiFinali;

    public GameObject dragon;
    public GameObject dragonTitolo;

    public Transform tUno, tDue, tTre;
    public Transform balaUno, balaDue, balaTre;
    public float delay;//serve per non perdere piu vite dopo aver colpito una pallina sbagliata
    /// <summary>
    /// Time.time before which a wrong tap costs nothing more; each charged wrong tap pushes it
    /// delay seconds ahead.
    /// </summary>
    private float delayStop;
    /// <summary>
    /// Current state of the Update machine; 0 means paused until the external state is 20, when
    /// statoAllaRipartenza is copied back in.
    /// </summary>
    public int stato;
    public int statoAllaRipartenza;
    public int puntiTot;
    private int step;
    private int round;
    private int level;
    private int puntiUno;
    private int puntiDue;
    private int puntiTre;
    private int puntiRampa;
    private int bonus;
    private int downBonus;
    public int viteIniziali;
    private static int viteRimaste;//Caso che non voglio introdurre la possibilt di guadagnare vite
    /// <summary>
    /// Hit radius in screen pixels once Start has scaled it; inside this radius the per-hit score
    /// falls linearly with distance from the ball.
    /// </summary>
    public float tolleranzaTap;
    private float tolleranzaTapIniziale;
    /// <summary>
    /// Screen separation in pixels, used three ways: inset between grid cells in CalcolaTony, clamp
    /// margin in VerificaT, and the distance below which two balls are pushed apart.
    /// </summary>
    public int tolleranzaDistanzaTraPalline;
    public float timeCambioDir;
    public float tempoFesteggiamenti;
    public float tempoFestaBonus;
    public float speedMin;
    public float speedMax;
    private float speedMinIniziale;
    private float speedMaxIniziale;
    public float incrementoSpeed;
    public float incrementoIncrementoSpeed;
    /// <summary>
    /// Divisor applied each round in state 50 to the tap radius and ball scales; for example 1.25
    /// turns a 100 pixel radius into 80.
    /// </summary>
    public float parametroDiminuzione;
    public float parametroAumentoDiminuzione;
    private float parametroDiminuzioneIniziale;
    private float incrementoSpeedIniziale;
    /// <summary>
    /// Seconds left in the current clip; feeds the timer bar in OnGUI and the bonus ramp in state
    /// 30.
    /// </summary>
    private float countDownMusic;
    private float speedUno, speedDue, speedTre;
    private float timer;
    /// <summary>
    /// World-space points the balls move toward, made from the tony* pixels with
    /// ScreenToWorldPoint; on a hit a ball's target is set to its own position.
    /// </summary>
    private Vector3 vittorioUno, vittorioDue, vittorioTre;
    private Vector2 tonyUno, tonyDue, tonyTre;
    /// <summary>
    /// Balls' current screen positions, refreshed at the start of state 110 and read by the
    /// separation routines.
    /// </summary>
    private Vector2 tonyUnoNow, tonyDueNow, tonyTreNow;
    /// <summary>
    /// Tap positions that scored each ball, kept so OnGUI can draw crocino where the hit landed.
    /// </summary>
    private Vector2 unoColpito, dueColpito, treColpito;
    private Vector3 posizioneInizialeUno;
    private Vector3 posizioneInizialeDue;
    private Vector3 posizioneInizialeTre;
    private Vector3 localScaleInizialeUno;
    private Vector3 localScaleInizialeDue;
    private Vector3 localScaleInizialeTre;
    /// <summary>
    /// Per-round ball scales: shrunk in state 50, and used by VettoreArrivoTranz* to undo the
    /// enlarged scale a hit sets.
    /// </summary>
    private Vector3 localScaletUno;
    private Vector3 localScaletDue;
    private Vector3 localScaletTre;
    /// <summary>
    /// Scratch target pixel written by the Tra* routines and clamped in place by VerificaT before
    /// being copied into a tony* field.
    /// </summary>
    private int tx, ty;
    /// <summary>
    /// Output of CalcolaTony, read by the caller right after the call.
    /// </summary>
    private int calcolatox, calcolatoy;
    private int quadranteUno, quadranteDue, quadranteTre;
    private Vector3 screenPosUno, screenPosDue, screenPosTre;
    private Vector2 tapTap;
    /// <summary>
    /// Per-ball hit flags for the current step; a ball can score only once the previous flag is
    /// set, and flagged balls neither move nor get new targets.
    /// </summary>
    private bool cliccatoUno;
    private bool cliccatoDue;
    private bool cliccatoTre;
    /// <summary>
    /// Latch so state 140 sets its deadline only on the first frame of the wait.
    /// </summary>
    private bool fasone;
    private float tempoDiRipartire;
    public bool siRiparte;
    private bool molloTap;
    private bool giaTap;

    /// <summary>
    /// When true, NumeriPalline and Tabelline leave the labels unchanged once step is above 1.
    /// </summary>
    private bool noOgniStep;
    /// <summary>
    /// Grid cell index 0..8 handed to CalcolaTony through this field rather than as a parameter.
    /// </summary>
    private int stepQuadrango;

    private bool noCam;

    /// <summary>
    /// Slots 1 to 6 hold three factor pairs for Tabelline and slots 7 and 8 are swap space, so at
    /// least nine elements are needed.
    /// </summary>
    public int[] sei;

    /// <summary>
    /// Reference resolution for the inspector pixel sizes; Start multiplies those sizes by the
    /// actual screen size divided by these.
    /// </summary>
    public int xBase, yBase;
    public float xScreen, yScreen, xScreenRatio, yScreenRatio;

    public GUISkin skinPunti;

    private LineRenderer lineRenderer;

    public float speedFondoIniziale;
    public float speedFondoParametro;
    private float speedFondo;
    public GameObject fondo;
    public Material fondoNormale;
    public Material fondoBonus;

    public Transform spiderUno, spiderDue, spiderTre;

    public GameObject spiderUnoMesh;
    public GameObject spiderDueMesh;
    public GameObject spiderTreMesh;

    /// <summary>
    /// Captures the balls' initial transforms, builds the triangle LineRenderer, scales pixel sizes
    /// to the screen, and either parks in state 0 or leaves state 10 ready for a full reset.
    /// </summary>
    void Start()
    {
        puntiS = punti.GetComponent<tk2dTextMesh>();

        posizioneInizialeUno = tUno.position;
        posizioneInizialeDue = tDue.position;
        posizioneInizialeTre = tTre.position;

        localScaleInizialeUno = tUno.localScale;
        localScaleInizialeDue = tDue.localScale;
        localScaleInizialeTre = tTre.localScale;

        // The LineRenderer has to exist before the FuoriDallePalle call below, which writes its
        // vertices; four vertices close the triangle by repeating the first ball.
        lineRenderer = gameObject.AddComponent<LineRenderer>();
        lineRenderer.SetWidth(0.05f, 0.05f);
        lineRenderer.SetVertexCount(4);
        lineRenderer.material = matTriangolo;

        FuoriDallePalle();

        // With xBase 960 on a 1920-wide screen the ratio is 2, so a tolleranzaTap of 50 becomes
        // 100 pixels; widths use the x ratio and bordinoSu the y ratio.
        xScreen = Screen.width;
        yScreen = Screen.height;
        xScreenRatio = xScreen / xBase;
        yScreenRatio = yScreen / yBase;

        tolleranzaTap = tolleranzaTap * xScreenRatio;
        // Saved after scaling, so resets in states 10 and 50 restore the screen-scaled radius
        // rather than the inspector value.
        tolleranzaTapIniziale = tolleranzaTap;
        tolleranzaDistanzaTraPalline = Mathf.FloorToInt(tolleranzaDistanzaTraPalline * xScreenRatio);

        pixelCrocino = (int)(pixelCrocino * xScreenRatio);
        altezzaBar = altezzaBar * xScreenRatio;
        bombLarge = bombLarge * xScreenRatio;
        cuoricinoLarge = cuoricinoLarge * xScreenRatio;

        bordinoSu = bordinoSu * yScreenRatio;
        scalePavimento = pavimento.localScale;
        pavimento.localScale = new Vector3(pavimento.localScale.x * xScreenRatio, pavimento.localScale.y * yScreenRatio, pavimento.localScale.z);

        speedMinIniziale = speedMin;
        speedMaxIniziale = speedMax;
        incrementoSpeedIniziale = incrementoSpeed;

        parametroDiminuzioneIniziale = parametroDiminuzione;

        viteRimaste = viteIniziali;
        puntiTot = 0;
        level = 1;
        round = 0;
        step = 0;
        bonus = 0;

        AzzeramentoPalline();

        // State 10 is set before GameStart so that, if the game pauses, state 10 is what gets
        // saved, and the first resume performs a full reset.
        stato = 10;
        GameStart();
    }//Start

    /// <summary>
    /// Pauses by saving stato and switching to 0 unless the external state is already 20; the stato
    /// != 0 test stops a second call from overwriting the saved state with 0.
    /// </summary>
    public void GameStart()
    {
        if(stateMachine.GetComponent<sc_state_machine>().stato != 20 && stato != 0)
        {
            statoAllaRipartenza = stato;
            stato = 0;
        }
    }

    /// <summary>
    /// The states are separate if blocks, not an else chain, so a state set by one block runs in
    /// the same frame whenever its block comes later in the source. State 10 passes through 60, 70,
    /// 80, 90, 100, 110 and 120 in one frame, while a jump back to an earlier number waits for the
    /// next frame.
    /// </summary>
    void Update()
    {
        // Copies Time.timeScale into an inspector-visible field every frame.
        timeScaleCheck = Time.timeScale;
        // Resumes from the saved state once the state machine is back in play state 20.
        if(stateMachine.GetComponent<sc_state_machine>().stato == 20 && stato == 0)
        {
            stato = statoAllaRipartenza;
        }

        // Full reset: restores viteRimaste, score, tap radius, scales, positions, labels,
        // materials, round counters and speeds to their Start values, then opens round 0 through
        // state 60.
        if (stato == 10)//azzeramento fine gioco
        {
            Mescola();

            viteRimaste = viteIniziali;
            puntiTot = 0;
            tolleranzaTap = tolleranzaTapIniziale;
            tUno.localScale = localScaleInizialeUno;
            tDue.localScale = localScaleInizialeDue;
            tTre.localScale = localScaleInizialeTre;
            localScaletUno = tUno.localScale;
            localScaletDue = tDue.localScale;
            localScaletTre = tTre.localScale;

            level = 1;
            npUno.GetComponent<TextMesh>().text = "1";
            npDue.GetComponent<TextMesh>().text = "2";
            npTre.GetComponent<TextMesh>().text = "3";
            balaUno.renderer.material = materialUno;
            balaDue.renderer.material = materialDue;
            balaTre.renderer.material = materialTre;

            round = 0;
            step = 0;
            bonus = 0;

            speedMin = speedMinIniziale;
            speedMax = speedMaxIniziale;
            incrementoSpeed = incrementoSpeedIniziale;
            parametroDiminuzione = parametroDiminuzioneIniziale;

            tUno.position = posizioneInizialeUno;
            tDue.position = posizioneInizialeDue;
            tTre.position = posizioneInizialeTre;

            AzzeramentoPalline();

            balaUno.renderer.material = materialUno;
            balaDue.renderer.material = materialDue;
            balaTre.renderer.material = materialTre;
            UnoDueTre();

            stato = 60;
        }

        // Entered from state 130 after three completed steps; runs once, sets up the bonus
        // countdown, then hands over to state 30.
        if (stato == 20)//bonus
        {
            // Remaining seconds from sample counts, (samples - timeSamples) * length / samples:
            // 22050 of 44100 samples left on a 2 s clip gives 1 s.
            countDownMusic = (audio.clip.samples - audio.timeSamples) * audio.clip.length / audio.clip.samples;
            // The bonus is the unplayed share of the clip times 1000: a 30 s clip at 12 s gives 18
            // * 1000 / 30 = 600.
            bonus = (int)((audio.clip.length - audio.time) * 1000f / audio.clip.length);
            AzzeramentoPalline();
            // speedMin rises by half the increment and speedMax by all of it, so the Random.Range
            // spread used for ball speeds widens as well as shifts.
            speedMin = speedMin + incrementoSpeed / 2f;
            speedMax = speedMax + incrementoSpeed;
            // The pitch is chosen so the remaining music plays out in about tempoFestaBonus
            // seconds: 18 s left with 3 s gives pitch 6; the background speed scales the same way.
            audio.pitch = countDownMusic / tempoFestaBonus;
            speedFondo = speedFondoParametro * countDownMusic / tempoFestaBonus;
            fondo.GetComponent<sc_rotare_sol_levante>().speed = speedFondo;
            fondo.GetComponent<sc_rotare_sol_levante>().renderer.material = fondoBonus;
            stato = 30;
        }

        // downBonus reduces to remaining seconds * 1000 / clip length, so puntiRampa climbs from
        // puntiTot toward puntiTot + bonus as the clip runs out; with bonus 600 on a 30 s clip, 9
        // s left gives downBonus 300 and 300 shown as gained.
        if (stato == 30)//countdown bonus
        {
            countDownMusic = (audio.clip.samples - audio.timeSamples) * audio.clip.length / audio.clip.samples;
            downBonus = (int)(bonus * countDownMusic / (bonus * audio.clip.length / 1000f));
            puntiRampa = puntiTot + bonus - downBonus;

            dragon.SetActive(true);
            dragonTitolo.SetActive(false);
            dragon.GetComponent<sc_jaw_manager>().SpitFire();

            // When playback stops, the full bonus is banked, the background material and speed
            // return to normal, and state 50 sets up the next round.
            if (!audio.isPlaying)
            {
                dragonTitolo.SetActive(true);
                dragon.SetActive(false);
                stato = 50;
                puntiRampa = puntiTot + bonus;
                puntiTot = puntiTot + bonus;
                speedFondo = speedFondoIniziale;
                fondo.GetComponent<sc_rotare_sol_levante>().renderer.material = fondoNormale;
                fondo.GetComponent<sc_rotare_sol_levante>().speed = speedFondo;
            }
        }

        // Advances round and shrinks the tap radius and ball scales by parametroDiminuzione,
        // compounding from the localScalet* values each round.
        if (stato == 50)//setup round
        {
            round = round + 1;
            tolleranzaTap = tolleranzaTap / parametroDiminuzione;
            tUno.localScale = localScaletUno / parametroDiminuzione;
            tDue.localScale = localScaletDue / parametroDiminuzione;
            tTre.localScale = localScaletTre / parametroDiminuzione;
            localScaletUno = tUno.localScale;
            localScaletDue = tDue.localScale;
            localScaletTre = tTre.localScale;
            // The ninth increment resets round to 0, raises level and incrementoSpeed, and
            // restores the original radius and scales, so round stays within 0..8.
            if (round == 9)//setup livello  
            {
                round = 0;
                level = level + 1;
                incrementoSpeed = incrementoSpeed + incrementoIncrementoSpeed;
                tolleranzaTap = tolleranzaTapIniziale;
                tUno.localScale = localScaleInizialeUno;
                tDue.localScale = localScaleInizialeDue;
                tTre.localScale = localScaleInizialeTre;
                localScaletUno = tUno.localScale;
                localScaletDue = tDue.localScale;
                localScaletTre = tTre.localScale;
            }

            stato = 60;
        }

        // Spawns the round and level labels and starts loopAudio[round], so that array needs an
        // entry for each round index 0 to 8; it then readies all three balls for the first step.
        if (stato == 60)//setup countdown svolgi round
        {
            GameObject temp1 = Instantiate(roundPrefab, roundMarker.position, Quaternion.identity) as GameObject;
            temp1.GetComponent<sc_puntix>().puntix = "Round " + (round + 1).ToString();
            temp1.GetComponentInChildren<TextMesh>().text = "Round " + (round + 1).ToString();

            GameObject temp2 = Instantiate(roundPrefab, levelMarker.position, Quaternion.identity) as GameObject;
            temp2.GetComponent<sc_puntix>().puntix = Language.Get("_LEVEL") + " " + level.ToString();

            PlayLoops();

            cliccatoUno = false;
            cliccatoDue = false;
            cliccatoTre = false;
            eggUno.SetActive(true);
            eggPalettoUno.SetActive(false);
            eggDue.SetActive(true);
            eggPalettoDue.SetActive(false);
            eggTre.SetActive(true);
            eggPalettoTre.SetActive(false);

            spiderUnoMesh.GetComponent<Animation>().Play("Spider_run");
            spiderDueMesh.GetComponent<Animation>().Play("Spider_run");
            spiderTreMesh.GetComponent<Animation>().Play("Spider_run");

            // Starts the retarget deadline that state 250 checks.
            Timer();

            stato = 70;
        }

        // Applies the level's materials and labels, reshuffles the grid cells and gives each unhit
        // ball a fresh target and speed. State 140 also enters here for the next step, and state
        // 250 does when the retarget timer expires.
        if (stato == 70)//assets
        {
            AssetPalline();
            Mescola();
            if (!cliccatoUno)
                VettoreArrivoTranzUno();
            if (!cliccatoDue)
                VettoreArrivoTranzDue();
            if (!cliccatoTre)
                VettoreArrivoTranzTre();

            Instantiate(soundRiparte, tUno.position, Quaternion.identity);
            stato = 80;
        }

        // Game over once viteRimaste is zero or below; otherwise play continues.
        if (stato == 80)//check per suono di ripartenza
        {
            if (viteRimaste == 0 || viteRimaste < 0)
            {
                stato = 300;
            }
            else
            {
                stato = 90;
            }
        }

        // The clip ending before all three balls are hit fails the round through state 600.
        if (stato == 90)//risistemo countdown
        {
            countDownMusic = (audio.clip.samples - audio.timeSamples) * audio.clip.length / audio.clip.samples;
            if (!audio.isPlaying)
                stato = 600;
            else
                stato = 100;
        }

        // Translate moves each unhit ball by speed * deltaTime of its remaining offset, so the
        // ball slows as it nears its target instead of moving at a fixed rate.
        if (stato == 100)//spara le palline dei vettori da sx
        {
            if (!cliccatoUno)
            {
                tUno.Translate((vittorioUno - tUno.position) * Time.deltaTime * speedUno);
                spiderUno.LookAt(vittorioUno);
                // After LookAt the local y angle is forced to 270, keeping the other two angles.
                spiderUno.localEulerAngles = new Vector3(spiderUno.localEulerAngles.x, 270, spiderUno.localEulerAngles.z);
            }
            if (!cliccatoDue)
            {
                tDue.Translate((vittorioDue - tDue.position) * Time.deltaTime * speedDue);
                spiderDue.LookAt(vittorioDue);
                spiderDue.localEulerAngles = new Vector3(spiderDue.localEulerAngles.x, 270, spiderDue.localEulerAngles.z);
            }
            if (!cliccatoTre)
            {
                tTre.Translate((vittorioTre - tTre.position) * Time.deltaTime * speedTre);
                spiderTre.LookAt(vittorioTre);
                spiderTre.localEulerAngles = new Vector3(spiderTre.localEulerAngles.x, 270, spiderTre.localEulerAngles.z);
            }

            // Redraws the triangle between the balls every frame, with vertex 3 repeating vertex 0
            // to close it.
            lineRenderer.SetPosition(0, balaUno.position);
            lineRenderer.SetPosition(1, balaDue.position);
            lineRenderer.SetPosition(2, balaTre.position);
            lineRenderer.SetPosition(3, balaUno.position);

            stato = 110;
        }

        if (stato == 110)//aspetta i tap e riassegna vettori gira palline
        {
            //aggiorno posizioni bolle on screen
            screenPosUno = Camera.main.WorldToScreenPoint(tUno.position);
            screenPosDue = Camera.main.WorldToScreenPoint(tDue.position);
            screenPosTre = Camera.main.WorldToScreenPoint(tTre.position);
            tonyUnoNow.x = screenPosUno.x;
            tonyUnoNow.y = screenPosUno.y;
            tonyDueNow.x = screenPosDue.x;
            tonyDueNow.y = screenPosDue.y;
            tonyTreNow.x = screenPosTre.x;
            tonyTreNow.y = screenPosTre.y;

            // Runs before hit testing, so balls that have come closer than
            // tolleranzaDistanzaTraPalline on screen get diverging targets in this frame.
            ControlloPallineDistanti();

            if (!mouseDebug)
            {
                //tap detection
                tapTap = new Vector2(5000, 5000);
                // Only the touch with fingerId 0 is tested. With no touch, tapTap stays at
                // (5000,5000), far off screen, so no distance check passes.
                foreach (Touch touch in Input.touches)
                {
                    tapTap = touch.position;
                    if (touch.fingerId == 0)
                    {
                        if (!cliccatoUno)
                        {
                            if (tolleranzaTap > (tapTap - new Vector2(screenPosUno.x, screenPosUno.y)).magnitude)
                            {
                                // The score is Round(radius - distance) * 100 / radius, truncated:
                                // radius 80 and distance 20 give 60 * 100 / 80 = 75, and a tap
                                // dead centre gives 100.
                                puntiUno = (int)(Mathf.Round(tolleranzaTap - (tapTap - new Vector2(screenPosUno.x, screenPosUno.y)).magnitude) * 100 / tolleranzaTap);
                                puntiTot = puntiTot + puntiUno;
                                Instantiate(scoppio, tUno.position, Quaternion.identity);
                                GameObject temp1 = Instantiate(cerchioPreso, balaUno.position, Quaternion.Euler(0, 180, 180)) as GameObject;
                                temp1.renderer.material.color = colorUno;
                                temp1.transform.parent = balaUno;
                                GameObject temp2 = Instantiate(puntiPrefab, tUno.position, Quaternion.identity) as GameObject;
                                temp2.GetComponent<sc_puntix>().puntix = "+" + puntiUno.ToString();
                                // Setting the target to the current position freezes the ball for
                                // the rest of the step; VettoreArrivoTranzUno later restores its
                                // scale.
                                vittorioUno = tUno.position;
                                tUno.localScale = new Vector3(1.1f, 1.1f, .3f);
                                unoColpito = tapTap;
                                cliccatoUno = true;
                                eggUno.SetActive(false);
                                eggPalettoUno.SetActive(true);
                                spiderUnoMesh.GetComponent<Animation>().Stop();
                            }
                        }
                        if (!cliccatoDue)
                        {
                            if (tolleranzaTap > (tapTap - new Vector2(screenPosDue.x, screenPosDue.y)).magnitude)
                            {
                                // Ball two scores only after ball one; a tap on it out of order
                                // shows cerchioWrong and plays soundSbaglio instead.
                                if (cliccatoUno)
                                {
                                    puntiDue = (int)(Mathf.Round(tolleranzaTap - (tapTap - new Vector2(screenPosDue.x, screenPosDue.y)).magnitude) * 100 / tolleranzaTap);
                                    puntiTot = puntiTot + puntiDue;
                                    Instantiate(scoppio, tDue.position, Quaternion.identity);
                                    GameObject temp1 = Instantiate(cerchioPreso, balaDue.position, Quaternion.Euler(0, 180, 180)) as GameObject;
                                    temp1.renderer.material.color = colorDue;
                                    temp1.transform.parent = balaDue;
                                    GameObject temp2 = Instantiate(puntiPrefab, tDue.position, Quaternion.identity) as GameObject;
                                    temp2.GetComponent<sc_puntix>().puntix = "+" + puntiDue.ToString();
                                    vittorioDue = tDue.position;
                                    tDue.localScale = new Vector3(1.1f, 1.1f, .3f);
                                    dueColpito = tapTap;
                                    cliccatoDue = true;
                                    eggDue.SetActive(false);
                                    eggPalettoDue.SetActive(true);
                                    spiderDueMesh.GetComponent<Animation>().Stop();
                                }
                                else
                                {
                                    GameObject temp1 = Instantiate(cerchioWrong, balaDue.position, Quaternion.Euler(0, 180, 180)) as GameObject;
                                    temp1.transform.parent = balaDue;
                                    Instantiate(soundSbaglio, tDue.position, Quaternion.identity);
                                    // A life is charged at most once per delay seconds, so further
                                    // wrong taps inside that window only give feedback.
                                    if (!(delayStop > Time.time))
                                    {
                                        viteRimaste--;
                                        delayStop = Time.time + delay;
                                    }
                                }
                            }
                        }
                        if (!cliccatoTre)
                        {
                            if (tolleranzaTap > (tapTap - new Vector2(screenPosTre.x, screenPosTre.y)).magnitude)
                            {
                                // Ball three requires ball two, which enforces the order one, two,
                                // three as a chain.
                                if (cliccatoDue)
                                {
                                    puntiTre = (int)(Mathf.Round(tolleranzaTap - (tapTap - new Vector2(screenPosTre.x, screenPosTre.y)).magnitude) * 100 / tolleranzaTap);
                                    puntiTot = puntiTot + puntiTre;
                                    Instantiate(scoppio, tTre.position, Quaternion.identity);
                                    GameObject temp1 = Instantiate(cerchioPreso, balaTre.position, Quaternion.Euler(0, 180, 180)) as GameObject;
                                    temp1.renderer.material.color = colorTre;
                                    temp1.transform.parent = balaTre;
                                    GameObject temp2 = Instantiate(puntiPrefab, tTre.position, Quaternion.identity) as GameObject;
                                    temp2.GetComponent<sc_puntix>().puntix = "+" + puntiTre.ToString();
                                    vittorioTre = tTre.position;
                                    tTre.localScale = new Vector3(1.1f, 1.1f, .3f);
                                    treColpito = tapTap;
                                    cliccatoTre = true;
                                    eggTre.SetActive(false);
                                    eggPalettoTre.SetActive(true);
                                    spiderTreMesh.GetComponent<Animation>().Stop();
                                }
                                else
                                {
                                    GameObject temp1 = Instantiate(cerchioWrong, balaTre.position, Quaternion.Euler(0, 180, 180)) as GameObject;
                                    temp1.transform.parent = balaTre;
                                    Instantiate(soundSbaglio, tTre.position, Quaternion.identity);
                                    if (!(delayStop > Time.time))
                                    {
                                        viteRimaste--;
                                        delayStop = Time.time + delay;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                //click detection
                tapTap = new Vector2(5000, 5000);
                // The mouse path follows the touch path, using the Fire1 press position, which is
                // set only in the frame the button goes down.
                if (Input.GetButtonDown("Fire1"))
                    tapTap = Input.mousePosition;
                if (!cliccatoUno)
                {
                    if (tolleranzaTap > (tapTap - new Vector2(screenPosUno.x, screenPosUno.y)).magnitude)
                    {
                        puntiUno = (int)(Mathf.Round(tolleranzaTap - (tapTap - new Vector2(screenPosUno.x, screenPosUno.y)).magnitude) * 100 / tolleranzaTap);
                        puntiTot = puntiTot + puntiUno;
                        Instantiate(scoppio, tUno.position, Quaternion.identity);
                        GameObject temp1 = Instantiate(cerchioPreso, balaUno.position, Quaternion.Euler(0, 180, 180)) as GameObject;
                        temp1.renderer.material.color = colorUno;
                        GameObject temp2 = Instantiate(puntiPrefab, tUno.position, Quaternion.identity) as GameObject;
                        temp2.GetComponent<sc_puntix>().puntix = "+" + puntiUno.ToString();
                        vittorioUno = tUno.position;
                        tUno.localScale = new Vector3(1.1f, 1.1f, .3f);
                        unoColpito = tapTap;
                        cliccatoUno = true;
                        eggUno.SetActive(false);
                        eggPalettoUno.SetActive(true);
                        spiderUnoMesh.GetComponent<Animation>().Stop();
                    }
                }
                if (!cliccatoDue)
                {
                    if (tolleranzaTap > (tapTap - new Vector2(screenPosDue.x, screenPosDue.y)).magnitude)
                    {
                        if (cliccatoUno)
                        {
                            puntiDue = (int)(Mathf.Round(tolleranzaTap - (tapTap - new Vector2(screenPosDue.x, screenPosDue.y)).magnitude) * 100 / tolleranzaTap);
                            puntiTot = puntiTot + puntiDue;
                            Instantiate(scoppio, tDue.position, Quaternion.identity);
                            GameObject temp1 = Instantiate(cerchioPreso, balaDue.position, Quaternion.Euler(0, 180, 180)) as GameObject;
                            temp1.renderer.material.color = colorDue;
                            temp1.transform.parent = balaDue;
                            GameObject temp2 = Instantiate(puntiPrefab, tDue.position, Quaternion.identity) as GameObject;
                            temp2.GetComponent<sc_puntix>().puntix = "+" + puntiDue.ToString();
                            vittorioDue = tDue.position;
                            tDue.localScale = new Vector3(1.1f, 1.1f, .3f);
                            dueColpito = tapTap;
                            cliccatoDue = true;
                            eggDue.SetActive(false);
                            eggPalettoDue.SetActive(true);
                            spiderDueMesh.GetComponent<Animation>().Stop();
                        }
                        else
                        {
                            GameObject temp1 = Instantiate(cerchioWrong, balaDue.position, Quaternion.Euler(0, 180, 180)) as GameObject;
                            temp1.transform.parent = balaDue;
                            Instantiate(soundSbaglio, tDue.position, Quaternion.identity);
                            if (!(delayStop > Time.time))
                            {
                                viteRimaste--;
                                delayStop = Time.time + delay;
                            }
                        }
                    }
                }
                if (!cliccatoTre)
                {
                    if (tolleranzaTap > (tapTap - new Vector2(screenPosTre.x, screenPosTre.y)).magnitude)
                    {
                        if (cliccatoDue)
                        {
                            puntiTre = (int)(Mathf.Round(tolleranzaTap - (tapTap - new Vector2(screenPosTre.x, screenPosTre.y)).magnitude) * 100 / tolleranzaTap);
                            puntiTot = puntiTot + puntiTre;
                            Instantiate(scoppio, tTre.position, Quaternion.identity);
                            GameObject temp1 = Instantiate(cerchioPreso, balaTre.position, Quaternion.Euler(0, 180, 180)) as GameObject;
                            temp1.renderer.material.color = colorTre;
                            temp1.transform.parent = balaTre;
                            GameObject temp2 = Instantiate(puntiPrefab, tTre.position, Quaternion.identity) as GameObject;
                            temp2.GetComponent<sc_puntix>().puntix = "+" + puntiTre.ToString();
                            vittorioTre = tTre.position;
                            tTre.localScale = new Vector3(1.1f, 1.1f, .3f);
                            treColpito = tapTap;
                            cliccatoTre = true;
                            eggTre.SetActive(false);
                            eggPalettoTre.SetActive(true);
                            spiderTreMesh.GetComponent<Animation>().Stop();
                        }
                        else
                        {
                            GameObject temp1 = Instantiate(cerchioWrong, balaTre.position, Quaternion.Euler(0, 180, 180)) as GameObject;
                            temp1.transform.parent = balaTre;
                            Instantiate(soundSbaglio, tTre.position, Quaternion.identity);
                            if (!(delayStop > Time.time))
                            {
                                viteRimaste--;
                                delayStop = Time.time + delay;
                            }
                        }
                    }
                }
            }

            stato = 120;
        }

        // All three balls hit completes the step; otherwise the machine continues through state
        // 250.
        if (stato == 120)//gestisce il risultato dei clicks
        {
            if (cliccatoUno && cliccatoDue && cliccatoTre)
            {
                stato = 130;
            }
            else
            {
                stato = 250;
            }
        }

        // A third completed step resets step and triggers the bonus through state 20; earlier
        // steps go to the celebration wait.
        if (stato == 130)//gestisce il risultato dei clicks
        {
            step = step + 1;
            if (step == 3)
            {
                step = 0;
                stato = 20;
                //bonus hurrah
            }
            else
            {
                stato = 140;
            }
        }

        // Waits tempoFesteggiamenti seconds from the first frame here. It then clears the hit
        // flags, restores eggs and spider animations, restarts the retarget timer and returns to
        // 70 for the next step.
        if (stato == 140)//lascia finire la canzone del round
        {
            countDownMusic = audio.clip.length - audio.time;
            if (!fasone)
            {
                tempoDiRipartire = tempoFesteggiamenti + Time.time;
                fasone = true;
            }
            if ((tempoDiRipartire) < Time.time)
            {
                fasone = false;
                cliccatoUno = false;
                cliccatoDue = false;
                cliccatoTre = false;
                eggUno.SetActive(true);
                eggPalettoUno.SetActive(false);
                eggDue.SetActive(true);
                eggPalettoDue.SetActive(false);
                eggTre.SetActive(true);
                eggPalettoTre.SetActive(false);
                spiderUnoMesh.GetComponent<Animation>().Play("Spider_run");
                spiderDueMesh.GetComponent<Animation>().Play("Spider_run");
                spiderTreMesh.GetComponent<Animation>().Play("Spider_run");
                Timer();
                stato = 70;
            }
            else
            {
                stato = 140;
            }
        }

        // Retargets only when the timer has run out, ball three is still unhit and the external
        // state is 20. Otherwise it returns to the lives check, so every frame runs again through
        // the music check, movement and input.
        if (stato == 250)//situazione di missione fail
        {
            if (timer < Time.time && !cliccatoTre && stateMachine.GetComponent<sc_state_machine>().stato == 20)
            {
                Timer();
                stato = 70;
            }
            else
            {
                stato = 80;
            }
        }

        // Stops music, shows the final score, gives the external machine state 40, parks the
        // balls, and pauses with state 10 queued so the next resume starts a new game.
        if (stato == 300)//gameover
        {
            audio.Stop();
            puntiFinali.GetComponent<TextMesh>().text = puntiTot.ToString();
            stateMachine.GetComponent<sc_state_machine>().stato = 40;
            FuoriDallePalle();
            statoAllaRipartenza = 10;
            stato = 0;
        }

        // Costs one viteRimaste and clears step; round is lowered so the increment in state 50
        // lands on the same round number again.
        if (stato == 600)//missione fail
        {
            viteRimaste--;
            step = 0;
            round = round - 1;
            stato = 50;
            Instantiate(soundSbaglio, tTre.position, Quaternion.identity);
        }
    }//Update

    /// <summary>
    /// During the bonus countdown, shows the ramping score. While the external state is 20 and play
    /// is past the bonus states, shows puntiTot, hit marks, timer bar and hearts.
    /// </summary>
    void OnGUI()
    {
        GUI.skin = guiSkin;

        if (stato == 30)
        {
            puntiS.text = "* " + puntiRampa.ToString();
        }

        if (stateMachine.GetComponent<sc_state_machine>().stato == 20)
        {
            if (stato > 30)
            {
                puntiS.text = "* " + puntiTot.ToString();
            }

            // GUI coordinates start at the top while touch and mouse positions start at the
            // bottom, so y is flipped with yScreen - y, and the mark is centred by half its size.
            if (cliccatoUno)
                GUI.DrawTexture(new Rect(unoColpito.x - pixelCrocino / 2, yScreen - unoColpito.y - pixelCrocino / 2, pixelCrocino, pixelCrocino), crocino);
            if (cliccatoDue)
                GUI.DrawTexture(new Rect(dueColpito.x - pixelCrocino / 2, yScreen - dueColpito.y - pixelCrocino / 2, pixelCrocino, pixelCrocino), crocino);
            if (cliccatoTre)
                GUI.DrawTexture(new Rect(treColpito.x - pixelCrocino / 2, yScreen - treColpito.y - pixelCrocino / 2, pixelCrocino, pixelCrocino), crocino);

            GUI.skin.button.fixedHeight = bordinoSu / 1.2f;

            GUI.DrawTexture(new Rect(0f, bordinoSu - altezzaBar, xScreen - bombLarge, altezzaBar), verdeBar);
            // The red bar grows over the green one as the music elapses: its width is (xScreen -
            // bombLarge) * (1 - countDownMusic / clip length), so a 960 pixel track with 15 s left
            // of 30 gives 480.
            GUI.DrawTexture(new Rect(0f, bordinoSu - altezzaBar, xScreen - bombLarge - (xScreen - bombLarge) * countDownMusic / audio.clip.length, altezzaBar), rossoBar);
            GUI.DrawTexture(new Rect(xScreen - bombLarge, bordinoSu - altezzaBar / 2f - bombLarge / 2f, bombLarge, bombLarge), bomb);
            // Hearts form a centred row, starting at half the screen width minus half the row
            // width, with one cuoricinoLarge slot per remaining count.
            for (int x = 0; x < viteRimaste; x++)
            {
                GUI.DrawTexture(new Rect(Screen.width / 2 - viteRimaste * cuoricinoLarge / 2f + x * cuoricinoLarge, cuoricinoLarge / 4f, cuoricinoLarge, cuoricinoLarge), cuoricino);
            }
        }
    }//OnGUI

    /// <summary>
    /// Restores the round scale, takes grid cell arraNove[0], picks a random pixel in it through
    /// CalcolaTony, draws a speed between speedMin and speedMax, and converts the pixel to a world
    /// point 0.8 units beyond the near clip plane. Balls two and three use arraNove[1] and [2], so
    /// the three cells always differ.
    /// </summary>
    void VettoreArrivoTranzUno()
    {
        tUno.localScale = localScaletUno;
        stepQuadrango = arraNove[0];
        CalcolaTony();
        tonyUno.x = calcolatox;
        tonyUno.y = calcolatoy;
        speedUno = Random.Range(speedMin, speedMax);
        vittorioUno = Camera.main.ScreenToWorldPoint(new Vector3(tonyUno.x, tonyUno.y, Camera.main.nearClipPlane + .8f));
    }//VettoreArrivoTranzUno

    /// <summary>
    /// If the ball is farther than tolleranzaDistanzaTraPalline from its target, the target is
    /// mirrored through the current position: now (300,200) with target (400,250) gives (200,150).
    /// Otherwise a new random target is drawn.
    /// </summary>
    void VettoreArrivoTranzUnoBIS()
    {
        if ((tonyUnoNow - tonyUno).magnitude > tolleranzaDistanzaTraPalline)
        {
            tonyUno.x = tonyUnoNow.x + (tonyUnoNow.x - tonyUno.x);
            tonyUno.y = tonyUnoNow.y + (tonyUnoNow.y - tonyUno.y);
            vittorioUno = Camera.main.ScreenToWorldPoint(new Vector3(tonyUno.x, tonyUno.y, Camera.main.nearClipPlane + .8f));
        }
        else
        {
            VettoreArrivoTranzUno();
        }
    }//VettoreArrivoTranzUnoBIS

    void VettoreArrivoTranzDue()
    {
        tDue.localScale = localScaletDue;
        stepQuadrango = arraNove[1];
        CalcolaTony();
        tonyDue.x = calcolatox;
        tonyDue.y = calcolatoy;
        speedDue = Random.Range(speedMin, speedMax);
        vittorioDue = Camera.main.ScreenToWorldPoint(new Vector3(tonyDue.x, tonyDue.y, Camera.main.nearClipPlane + .8f));
    }//VettoreArrivoTranzDue

    /// <summary>
    /// Same mirroring rule as VettoreArrivoTranzUnoBIS, applied to ball two.
    /// </summary>
    void VettoreArrivoTranzDueBIS()
    {
        if ((tonyDueNow - tonyDue).magnitude > tolleranzaDistanzaTraPalline)
        {
            tonyDue.x = tonyDueNow.x + (tonyDueNow.x - tonyDue.x);
            tonyDue.y = tonyDueNow.y + (tonyDueNow.y - tonyDue.y);
            vittorioDue = Camera.main.ScreenToWorldPoint(new Vector3(tonyDue.x, tonyDue.y, Camera.main.nearClipPlane + .8f));
        }
        else
        {
            VettoreArrivoTranzDue();
        }
    }//VettoreArrivoTranzDueBIS

    /// <summary>
    /// Same as VettoreArrivoTranzUno for ball three, using cell arraNove[2].
    /// </summary>
    void VettoreArrivoTranzTre()
    {
        tTre.localScale = localScaletTre;
        stepQuadrango = arraNove[2];
        CalcolaTony();
        tonyTre.x = calcolatox;
        tonyTre.y = calcolatoy;
        speedTre = Random.Range(speedMin, speedMax);
        vittorioTre = Camera.main.ScreenToWorldPoint(new Vector3(tonyTre.x, tonyTre.y, Camera.main.nearClipPlane + .8f));
    }//VettoreArrivoTranzTre

    /// <summary>
    /// Checks the pairs in the order one-two, two-three, three-one on current screen positions; a
    /// pair closer than tolleranzaDistanzaTraPalline gets both targets rewritten, so a later pair
    /// can see targets already changed by an earlier one.
    /// </summary>
    void ControlloPallineDistanti()//controllo cerchi VA BENE
    {
        if (tolleranzaDistanzaTraPalline > (tonyUnoNow - tonyDueNow).magnitude)
        {
            TraUnoDue();
        }
        if (tolleranzaDistanzaTraPalline > (tonyDueNow - tonyTreNow).magnitude)
        {
            TraDueTre();
        }
        if (tolleranzaDistanzaTraPalline > (tonyTreNow - tonyUnoNow).magnitude)
        {
            TraUnoTre();
        }
    }

    /// <summary>
    /// Sends each ball away from the other's target, scaled by its own remaining distance over the
    /// pair's separation. With ball one at (100,100) aiming at (160,100) and ball two at (130,100)
    /// aiming at (200,100), the factor is 60/30 = 2 and the new x is 100 + (100 - 200) * 2 = -100,
    /// which VerificaT clamps to the left margin.
    /// </summary>
    void TraUnoDue()
    {
        float parametroDinamico = (tonyUnoNow - tonyUno).magnitude / (tonyUnoNow - tonyDueNow).magnitude;
        tx = (int)(tonyUnoNow.x + (tonyUnoNow.x - tonyDue.x) * parametroDinamico);
        ty = (int)(tonyUnoNow.y + (tonyUnoNow.y - tonyDue.y) * parametroDinamico);
        VerificaT();
        tonyUno.x = tx;
        tonyUno.y = ty;
        vittorioUno = Camera.main.ScreenToWorldPoint(new Vector3(tonyUno.x, tonyUno.y, Camera.main.nearClipPlane + .8f));
        // Ball two is computed after ball one's target has been replaced, so it moves away from
        // ball one's new target, not its old one.
        float parametroDinamico2 = (tonyDueNow - tonyDue).magnitude / (tonyDueNow - tonyUnoNow).magnitude;
        tx = (int)(tonyDueNow.x + (tonyDueNow.x - tonyUno.x) * parametroDinamico2);
        ty = (int)(tonyDueNow.y + (tonyDueNow.y - tonyUno.y) * parametroDinamico2);
        VerificaT();
        tonyDue.x = tx;
        tonyDue.y = ty;
        vittorioDue = Camera.main.ScreenToWorldPoint(new Vector3(tonyDue.x, tonyDue.y, Camera.main.nearClipPlane + .8f));
    }

    /// <summary>
    /// Same scheme as TraUnoDue, for balls one and three.
    /// </summary>
    void TraUnoTre()
    {
        float parametroDinamico = (tonyUnoNow - tonyUno).magnitude / (tonyUnoNow - tonyTreNow).magnitude;
        tx = (int)(tonyUnoNow.x + (tonyUnoNow.x - tonyTre.x) * parametroDinamico);
        ty = (int)(tonyUnoNow.y + (tonyUnoNow.y - tonyTre.y) * parametroDinamico);
        VerificaT();
        tonyUno.x = tx;
        tonyUno.y = ty;
        vittorioUno = Camera.main.ScreenToWorldPoint(new Vector3(tonyUno.x, tonyUno.y, Camera.main.nearClipPlane + .8f));
        float parametroDinamico2 = (tonyTreNow - tonyTre).magnitude / (tonyTreNow - tonyUnoNow).magnitude;
        tx = (int)(tonyTreNow.x + (tonyTreNow.x - tonyUno.x) * parametroDinamico2);
        ty = (int)(tonyTreNow.y + (tonyTreNow.y - tonyUno.y) * parametroDinamico2);
        VerificaT();
        tonyTre.x = tx;
        tonyTre.y = ty;
        vittorioTre = Camera.main.ScreenToWorldPoint(new Vector3(tonyTre.x, tonyTre.y, Camera.main.nearClipPlane + .8f));
    }

    /// <summary>
    /// Same scheme as TraUnoDue, for balls two and three.
    /// </summary>
    void TraDueTre()
    {
        float parametroDinamico = (tonyDueNow - tonyDue).magnitude / (tonyDueNow - tonyTreNow).magnitude;
        tx = (int)(tonyDueNow.x + (tonyDueNow.x - tonyTre.x) * parametroDinamico);
        ty = (int)(tonyDueNow.y + (tonyDueNow.y - tonyTre.y) * parametroDinamico);
        VerificaT();
        tonyDue.x = tx;
        tonyDue.y = ty;
        vittorioDue = Camera.main.ScreenToWorldPoint(new Vector3(tonyDue.x, tonyDue.y, Camera.main.nearClipPlane + .8f));
        float parametroDinamico2 = (tonyTreNow - tonyTre).magnitude / (tonyTreNow - tonyDueNow).magnitude;
        tx = (int)(tonyTreNow.x + (tonyTreNow.x - tonyDue.x) * parametroDinamico2);
        ty = (int)(tonyTreNow.y + (tonyTreNow.y - tonyDue.y) * parametroDinamico2);
        VerificaT();
        tonyTre.x = tx;
        tonyTre.y = ty;
        vittorioTre = Camera.main.ScreenToWorldPoint(new Vector3(tonyTre.x, tonyTre.y, Camera.main.nearClipPlane + .8f));
    }

    /// <summary>
    /// Clamps tx to half of tolleranzaDistanzaTraPalline from either side and ty to bordinoSu from
    /// top and bottom, keeping redirected targets on screen.
    /// </summary>
    void VerificaT()
    {
        if (tx > Screen.width - tolleranzaDistanzaTraPalline / 2)
        {
            tx = Screen.width - tolleranzaDistanzaTraPalline / 2;
        }
        if (tx < tolleranzaDistanzaTraPalline / 2)
        {
            tx = tolleranzaDistanzaTraPalline / 2;
        }
        if (ty > Screen.height - bordinoSu)
        {
            ty = (int)(Screen.height - bordinoSu);
        }
        if (ty < bordinoSu)
        {
            ty = (int)bordinoSu;
        }
    }

    /// <summary>
    /// Sets the deadline, timeCambioDir seconds from now, that state 250 compares against.
    /// </summary>
    void Timer()
    {
        timer = timeCambioDir + Time.time;
    }

    /// <summary>
    /// Resets the pitch, which the bonus state changes, then starts the clip chosen by round.
    /// </summary>
    void PlayLoops()
    {
        audio.pitch = pitch;
        audio.clip = loopAudio[round];
        audio.Play();
    }

    /// <summary>
    /// Clears the last per-ball scores; puntiTot is left untouched.
    /// </summary>
    void AzzeramentoPalline()
    {
        puntiUno = 0;
        puntiDue = 0;
        puntiTre = 0;
    }

    /// <summary>
    /// Fills arraNove with 0..8 and shuffles it from the end. At pass j, slot 8 - j swaps with a
    /// random slot in 0..8 - j, since int Random.Range excludes its upper bound, so every
    /// permutation is equally likely.
    /// </summary>
    void Mescola()
    {
        for (int i = 0; i < 9; i++)
        {
            arraNove[i] = i;
        };

        for (int j = 0; j < 9; j++)
        {
            rando = Random.Range(0, 9 - j);
            cache = arraNove[8 - j];
            arraNove[8 - j] = arraNove[rando];
            arraNove[rando] = cache;
        };
    }

    /// <summary>
    /// Maps stepQuadrango to a 3x3 grid cell and picks a random pixel there: 0 to 2 is the top
    /// third (screen y grows upward), 3 to 5 the middle, 6 to 8 the bottom, with columns running
    /// left to right. Inner edges are inset by half tolleranzaDistanzaTraPalline, and top and
    /// bottom rows stay bordinoSu off the edges; width 900 and margin 60 give cell 0 an x range of
    /// 0 to 269.
    /// </summary>
    void CalcolaTony()
    {
        if (stepQuadrango == 0)
        {
            calcolatox = Random.Range(0, Screen.width / 3 - tolleranzaDistanzaTraPalline / 2);
            calcolatoy = (int)Random.Range(Screen.height * 2 / 3 + tolleranzaDistanzaTraPalline / 2, Screen.height - bordinoSu);
        }
        if (stepQuadrango == 1)
        {
            calcolatox = Random.Range(Screen.width / 3 + tolleranzaDistanzaTraPalline / 2, Screen.width * 2 / 3 - tolleranzaDistanzaTraPalline / 2);
            calcolatoy = (int)Random.Range(Screen.height * 2 / 3 + tolleranzaDistanzaTraPalline / 2, Screen.height - bordinoSu);
        }
        if (stepQuadrango == 2)
        {
            calcolatox = Random.Range(Screen.width * 2 / 3 + tolleranzaDistanzaTraPalline / 2, Screen.width);
            calcolatoy = Random.Range(Screen.height * 2 / 3 + tolleranzaDistanzaTraPalline / 2, Screen.height - (int)bordinoSu);
        }
        if (stepQuadrango == 3)
        {
            calcolatox = Random.Range(0, Screen.width / 3 - tolleranzaDistanzaTraPalline / 2);
            calcolatoy = Random.Range(Screen.height / 3 + tolleranzaDistanzaTraPalline / 2, Screen.height * 2 / 3 - tolleranzaDistanzaTraPalline / 2);
        }
        if (stepQuadrango == 4)
        {
            calcolatox = Random.Range(Screen.width / 3 + tolleranzaDistanzaTraPalline / 2, Screen.width * 2 / 3 - tolleranzaDistanzaTraPalline / 2);
            calcolatoy = Random.Range(Screen.height / 3 + tolleranzaDistanzaTraPalline / 2, Screen.height * 2 / 3 - tolleranzaDistanzaTraPalline / 2);
        }
        if (stepQuadrango == 5)
        {
            calcolatox = Random.Range(Screen.width * 2 / 3 + tolleranzaDistanzaTraPalline / 2, Screen.width);
            calcolatoy = Random.Range(Screen.height / 3 + tolleranzaDistanzaTraPalline / 2, Screen.height * 2 / 3 - tolleranzaDistanzaTraPalline / 2);
        }
        if (stepQuadrango == 6)
        {
            calcolatox = Random.Range(0, Screen.width / 3 - tolleranzaDistanzaTraPalline / 2);
            calcolatoy = (int)Random.Range(0 + bordinoSu, Screen.height / 3 - tolleranzaDistanzaTraPalline / 2);
        }
        if (stepQuadrango == 7)
        {
            calcolatox = Random.Range(Screen.width / 3 + tolleranzaDistanzaTraPalline / 2, Screen.width * 2 / 3 - tolleranzaDistanzaTraPalline / 2);
            calcolatoy = Random.Range(0 + (int)bordinoSu, Screen.height / 3 - tolleranzaDistanzaTraPalline / 2);
        }
        if (stepQuadrango == 8)
        {
            calcolatox = Random.Range(Screen.width * 2 / 3 + tolleranzaDistanzaTraPalline / 2, Screen.width);
            calcolatoy = Random.Range(0 + (int)bordinoSu, Screen.height / 3 - tolleranzaDistanzaTraPalline / 2);
        }
    }

    /// <summary>
    /// Draws labels as i from [1, randomDoppione), j from [i, 99), k between i + 1 and j, and l
    /// above j, which gives i &lt; k &lt; l in the normal case: i 12, j 50, k 30, l 77 labels the
    /// balls 12, 30, 77, still tapped in ball order.
    /// </summary>
    void NumeriPalline()
    {
        if (noOgniStep && step > 1)//varia solo fra rond
        {

        }
        else
        {
            int randomDoppione = Random.Range(1, 98);
            int i = Random.Range(1, randomDoppione);
            int j = Random.Range(i, 99);
            int k = Random.Range(i + 1, j);
            int l = Random.Range(j + 1, 100);
            npUno.GetComponent<TextMesh>().text = i.ToString();
            npDue.GetComponent<TextMesh>().text = k.ToString();
            npTre.GetComponent<TextMesh>().text = l.ToString();
        }
    }

    /// <summary>
    /// Sets the labels back to 1, 2, 3.
    /// </summary>
    void UnoDueTre()
    {
        npUno.GetComponent<TextMesh>().text = "1";
        npDue.GetComponent<TextMesh>().text = "2";
        npTre.GetComponent<TextMesh>().text = "3";
    }

    /// <summary>
    /// Shows three random products as "a x b" labels sorted by product, so the tap order follows
    /// product size. The three compare-and-swap passes order the pairs: products 12, 4, 5 become 4,
    /// 12, 5 and then 4, 5, 12, with slots 7 and 8 holding the pair being moved.
    /// </summary>
    void Tabelline()
    {
        if (noOgniStep && step > 1)//varia solo fra rond
        {

        }
        else
        {
            RandaTab();
            if ((sei[1] * sei[2]) > (sei[3] * sei[4]))
            {
                sei[7] = sei[1];
                sei[8] = sei[2];
                sei[1] = sei[3];
                sei[2] = sei[4];
                sei[3] = sei[7];
                sei[4] = sei[8];
            }
            if ((sei[3] * sei[4]) > (sei[5] * sei[6]))
            {
                sei[7] = sei[5];
                sei[8] = sei[6];
                sei[5] = sei[3];
                sei[6] = sei[4];
                sei[3] = sei[7];
                sei[4] = sei[8];
            }
            if ((sei[3] * sei[4]) < (sei[1] * sei[2]))
            {
                sei[7] = sei[1];
                sei[8] = sei[2];
                sei[1] = sei[3];
                sei[2] = sei[4];
                sei[3] = sei[7];
                sei[4] = sei[8];
            }
            npUno.GetComponent<TextMesh>().text = sei[1].ToString() + "x" + sei[2].ToString();
            npDue.GetComponent<TextMesh>().text = sei[3].ToString() + "x" + sei[4];
            npTre.GetComponent<TextMesh>().text = sei[5].ToString() + "x" + sei[6];
        }
    }

    /// <summary>
    /// Fills factor slots 1 to 6 with values from 1 to 8, since int Random.Range excludes 9.
    /// </summary>
    void RandaTab()
    {
        sei[1] = Random.Range(1, 9);
        sei[2] = Random.Range(1, 9);
        sei[3] = Random.Range(1, 9);
        sei[4] = Random.Range(1, 9);
        sei[5] = Random.Range(1, 9);
        sei[6] = Random.Range(1, 9);
        if (sei[1] * sei[2] != sei[3] * sei[4] && sei[3] * sei[4] != sei[5] * sei[6] && sei[1] * sei[2] == sei[5] * sei[6])
        {

        }
    }

    /// <summary>
    /// Gives all three balls one shared material picked by step; step is 0 to 2 here because state
    /// 130 resets it on reaching 3.
    /// </summary>
    void MaterialStep()
    {
        if (step == 0)
        {
            balaUno.renderer.material = materialUno;
            balaDue.renderer.material = materialUno;
            balaTre.renderer.material = materialUno;
        }
        if (step == 1)
        {
            balaUno.renderer.material = materialDue;
            balaDue.renderer.material = materialDue;
            balaTre.renderer.material = materialDue;
        }
        if (step == 2)
        {
            balaUno.renderer.material = materialTre;
            balaDue.renderer.material = materialTre;
            balaTre.renderer.material = materialTre;
        }
    }

    /// <summary>
    /// Chooses materials and labels from level and round. Level 1 keeps labels 1, 2, 3 with
    /// distinct materials for rounds 0 to 2 and step-shared ones after; level 2 uses random
    /// numbers; level 3 mixes products and numbers, and round 2 leaves labels as they were. Beyond
    /// level 3 every round uses shared materials and random numbers.
    /// </summary>
    void AssetPalline()
    {
        if (level == 1)
        {
            switch (round)
            {
                case 0:
                    balaUno.renderer.material = materialUno;
                    balaDue.renderer.material = materialDue;
                    balaTre.renderer.material = materialTre;
                    UnoDueTre();
                    break;
                case 1:
                    balaUno.renderer.material = materialUno;
                    balaDue.renderer.material = materialDue;
                    balaTre.renderer.material = materialTre;
                    UnoDueTre();
                    break;
                case 2:
                    balaUno.renderer.material = materialUno;
                    balaDue.renderer.material = materialDue;
                    balaTre.renderer.material = materialTre;
                    UnoDueTre();
                    break;
                case 3:
                    MaterialStep();
                    UnoDueTre();
                    break;
                case 4:
                    MaterialStep();
                    UnoDueTre();
                    break;
                case 5:
                    MaterialStep();
                    UnoDueTre();
                    break;
                case 6:
                    MaterialStep();
                    UnoDueTre();
                    break;
                case 7:
                    MaterialStep();
                    UnoDueTre();
                    break;
                case 8:
                    MaterialStep();
                    UnoDueTre();
                    break;
                case 9:
                    MaterialStep();
                    UnoDueTre();
                    break;
                default:
                    break;
            }
        }
        if (level == 2)
        {
            switch (round)
            {
                case 0:
                    balaUno.renderer.material = materialUno;
                    balaDue.renderer.material = materialDue;
                    balaTre.renderer.material = materialTre;
                    // With noOgniStep true in rounds 0 to 2, step 2 keeps the numbers drawn for
                    // step 1.
                    noOgniStep = true;
                    NumeriPalline();
                    break;
                case 1:
                    balaUno.renderer.material = materialUno;
                    balaDue.renderer.material = materialDue;
                    balaTre.renderer.material = materialTre;
                    noOgniStep = true;
                    NumeriPalline();
                    break;
                case 2:
                    balaUno.renderer.material = materialUno;
                    balaDue.renderer.material = materialDue;
                    balaTre.renderer.material = materialTre;
                    noOgniStep = true;
                    NumeriPalline();
                    break;
                case 3:
                    MaterialStep();
                    noOgniStep = false;
                    NumeriPalline();
                    break;
                case 4:
                    MaterialStep();
                    noOgniStep = false;
                    NumeriPalline();
                    break;
                case 5:
                    MaterialStep();
                    noOgniStep = false;
                    NumeriPalline();
                    break;
                case 6:
                    MaterialStep();
                    noOgniStep = false;
                    NumeriPalline();
                    break;
                case 7:
                    MaterialStep();
                    noOgniStep = false;
                    NumeriPalline();
                    break;
                case 8:
                    MaterialStep();
                    noOgniStep = false;
                    NumeriPalline();
                    break;
                case 9:
                    MaterialStep();
                    noOgniStep = false;
                    NumeriPalline();
                    break;
                default:
                    break;
            }
        }
        if (level == 3)
        {
            switch (round)
            {
                case 0:
                    balaUno.renderer.material = materialUno;
                    balaDue.renderer.material = materialDue;
                    balaTre.renderer.material = materialTre;
                    noOgniStep = true;
                    Tabelline();
                    break;
                case 1:
                    balaUno.renderer.material = materialUno;
                    balaDue.renderer.material = materialDue;
                    balaTre.renderer.material = materialTre;
                    noOgniStep = true;
                    NumeriPalline();
                    break;
                case 2:
                    balaUno.renderer.material = materialUno;
                    balaDue.renderer.material = materialDue;
                    balaTre.renderer.material = materialTre;
                    noOgniStep = true;
                    break;
                case 3:
                    MaterialStep();
                    noOgniStep = true;
                    Tabelline();
                    break;
                case 4:
                    MaterialStep();
                    noOgniStep = true;
                    Tabelline();
                    break;
                case 5:
                    MaterialStep();
                    noOgniStep = true;
                    NumeriPalline();
                    break;
                case 6:
                    MaterialStep();
                    noOgniStep = false;
                    NumeriPalline();
                    break;
                case 7:
                    MaterialStep();
                    noOgniStep = false;
                    NumeriPalline();
                    break;
                case 8:
                    MaterialStep();
                    noOgniStep = false;
                    NumeriPalline();
                    break;
                case 9:
                    MaterialStep();
                    noOgniStep = false;
                    NumeriPalline();
                    break;
                default:
                    break;
            }
        }
        if (level > 3)
        {
            MaterialStep();
            noOgniStep = false;
            NumeriPalline();
        }
    }

    /// <summary>
    /// Parks all three balls at (20,20,20) and redraws the triangle from the bala positions; called
    /// from Start and at game over.
    /// </summary>
    public void FuoriDallePalle()
    {
        tUno.position = new Vector3(20f, 20f, 20f);
        tDue.position = new Vector3(20f, 20f, 20f);
        tTre.position = new Vector3(20f, 20f, 20f);

        lineRenderer.SetPosition(0, balaUno.position);
        lineRenderer.SetPosition(1, balaDue.position);
        lineRenderer.SetPosition(2, balaTre.position);
        lineRenderer.SetPosition(3, balaUno.position);
    }//FuoriDallePalle




}
