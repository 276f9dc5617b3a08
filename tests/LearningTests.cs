/*
 * Tests the learning and puzzle screens: the notebook math quiz, subject quizzes, language pad,
 * colour puzzle, number pad, code panel, slider codes, language doors, campfire and Phonty. Each
 * test builds a scene with Start and registers any scene the code may load, so Host.Scene can
 * confirm the switch. Input goes through Host typing and clicking, the immediate-mode GUI helpers
 * and Drag, which sets a slider only when it can be used. Quiz, Colours and Fire build shared
 * fixtures and return the part under test. Solve turns the shown question back into its answer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using static TestScene;

public class LearningTests
{
    // The school with two notebooks ahead of the camera: the quiz that E on the first opens.
    static MathProblemGames Quiz(float difficulty)
    {
        // Two notebooks, so opening the first counts 1 and another remains. Difficulty goes to the
        // controller and decides what a wrong answer does.
        Start(() =>
        {
            MathQuiz(Controller(difficulty)).EndingText = Ui<Text>("Ending");
            MainCamera();
            Box("Notebook", new Vector3(0, 0, 3), Vector3.one, "Notebook");
            Box("Notebook", new Vector3(0, 0, 6), Vector3.one, "Notebook");
        });
        Host.Step();
        return OpenQuiz();
    }

    // The shown question's answer: "a + b =" or "a - b =".
    static int Solve(MathProblemGames quiz)
    {
        // Trims the trailing " =" and splits on spaces. "7 + 3 =" gives 10, "7 - 3 =" gives 4, and
        // a single token parses as is. While "LOADING" is shown, int.Parse throws.
        var p = quiz.questionText.text.TrimEnd('=', ' ').Split(' ');
        return p.Length == 1 ? int.Parse(p[0]) : p[1] == "+" ? int.Parse(p[0]) + int.Parse(p[2]) : int.Parse(p[0]) - int.Parse(p[2]);
    }

    static void Answer(string text)
    {
        // The assertion requires CheckButton to be clickable at that moment.
        Host.Type("AnswerField", text);
        Assert.True(Host.Click("CheckButton"));
    }

    [Fact]
    public void MathQuizAnswers()
    {
        var quiz = Quiz(1);
        var gc = Object.FindObjectOfType<GameControllerScript>();
        Assert.Equal(1, gc.notebooks);
        Assert.True(gc.learningActive);
        Answer(Solve(quiz).ToString());
        // A right answer appends "(Correct)" and shows LOADING for up to about 0.5 s before the
        // next question appears.
        Assert.EndsWith("(Correct)\n", quiz.resultList.text);
        Assert.Equal("LOADING", quiz.questionText.text);
        Host.Run(0.5f);
        Assert.EndsWith(" =", quiz.questionText.text);
        // At difficulty 1, a wrong answer keeps learning active, and neither a wrong nor an
        // invalid answer starts spoop mode.
        Answer((Solve(quiz) + 1).ToString());
        Assert.EndsWith("(Wrong)\n", quiz.resultList.text);
        Assert.True(gc.learningActive);
        Host.Run(0.5f);
        Answer("abc");
        Assert.EndsWith("Invalid Input (Wrong)\n", quiz.resultList.text);
        Assert.False(gc.spoopMode);
        gc.notebooks = 20;
        Host.Step();
        // Once 20 notebooks are reached, the ending text shows the quiz's randomNumber after a
        // leading space.
        Assert.Equal(" " + quiz.randomNumber, quiz.EndingText.text);
        for (int i = 0; i < 2; i++) { Host.Run(0.5f); Answer("0"); }
        // Every answer, whether right, wrong or invalid, advances currentProblem: 3 answers, then
        // 2 more, gives 5.
        Assert.Equal(5, quiz.currentProblem);
        Host.Run(0.6f);
        // After the fifth answer the button is no longer clickable, and within about 1.5 s the
        // quiz closes and learning ends.
        Assert.False(Host.Click("CheckButton"));
        Host.Run(0.9f);
        Assert.False(quiz.gameObject.activeInHierarchy);
        Assert.False(gc.learningActive);
        var next = OpenQuiz();
        // The second notebook opens a separate quiz instance that starts at problem 0.
        Assert.True(next != quiz && next.currentProblem == 0 && gc.learningActive);
    }

    [Fact]
    public void WrongAnswerByDifficulty()
    {
        var quiz = Quiz(-1);
        string question = quiz.questionText.text;
        // At difficulty -1 a wrong answer brings back the same question and does not advance
        // currentProblem.
        Answer((Solve(quiz) + 1).ToString());
        Host.Run(0.5f);
        Assert.Equal(question, quiz.questionText.text);
        Assert.Equal(0, quiz.currentProblem);
        // Each difficulty rebuilds the scene. At 0, 2 and 3, both a wrong number and non-numeric
        // input start spoop mode.
        foreach (var d in new[] { 0f, 2f, 3f })
        {
            quiz = Quiz(d);
            Answer("999");
            Assert.True(Object.FindObjectOfType<GameControllerScript>().spoopMode);
            Quiz(d); Answer("abc");
            Assert.True(Object.FindObjectOfType<GameControllerScript>().spoopMode);
        }
    }

    [Fact]
    public void SubjectQuizzes()
    {
        foreach (var type in new[] { typeof(AstronomyGameScript), typeof(GeometryScript), typeof(ICTScript) })
        {
            MathGameScript mgs = null; Text prompt = null; List<string> options = null;
            var wrong = Clip("wrong");
            Start(() =>
            {
                Controller();
                mgs = Add<MathGameScript>("MathGame");
                mgs.playerAnswer = Ui<InputField>("AnswerField");
                // dynamic binds these members by name at run time, so each of the three types must
                // expose the same field names.
                dynamic quiz = Obj("Quiz").AddComponent(type);
                options = quiz.options;
                // Buttons are named after the option text so Host.Click can find them by label.
                foreach (var o in options) Ui<Button>(o);
                quiz.textDisplay = prompt = Ui<Text>("Prompt");
                quiz.audioSource = Add<AudioSource>("Sound");
                quiz.correctSound = Clip("right");
                quiz.incorrectSound = wrong;
            });
            Host.Step();
            // The prompt reads "Select: X". This returns X, the option that counts as correct.
            string shown() => prompt.text.Substring("Select: ".Length);
            Assert.True(Host.Click(options.First(o => o != shown())));
            Assert.True(Host.PlayedClip(wrong));
            // After one wrong pick, mgs.problem is 2.
            Assert.Equal(2, mgs.problem);
            for (int i = 0; i < 3; i++) Assert.True(Host.Click(shown()));
            // After three right picks, the prompt reads "Failed to load" and the game object is
            // still active.
            Assert.Equal("Failed to load", prompt.text);
            Assert.True(mgs.gameObject.activeSelf);
            Host.Click(options[0]);
            // One further click raises problem to 4, deactivates the game and ends learning.
            Assert.Equal(4, mgs.problem);
            Assert.False(mgs.gameObject.activeSelf);
            Assert.False(Object.FindObjectOfType<GameControllerScript>().learningActive);
        }
    }

    [Fact]
    public void LanguagePad()
    {
        LanguagePadScript pad = null; MathGameScript mgs = null; BaldiScript baldi = null;
        const string line = " THE CAT SAT ";
        Start(() =>
        {
            Controller(1).notebooks = 8;
            mgs = Add<MathGameScript>("MathGame");
            mgs.playerAnswer = Ui<InputField>("AnswerField");
            baldi = Add<BaldiScript>("Baldi");
            baldi.gameObject.AddComponent<NavMeshAgent>();
            pad = Add<LanguagePadScript>("LanguagePad");
            pad.sentences = new List<string> { line };
            pad.checkButton = Ui<Button>("LangCheck");
        });
        // The pad draws after about 5.5 s. The draw has ten distinct rows of non-texture controls
        // and 27 text fields.
        Host.Run(5.5f);
        Assert.Equal(10, Host.Gui.Where(g => g.kind != "texture").Select(g => g.rect.y).Distinct().Count());
        var blanks = Host.Gui.Where(g => g.kind == "textfield").ToList();
        Assert.Equal(9 * 3, blanks.Count);
        // A field's x position maps to a character: x = 10 + 40·k takes line[k], so x 50 takes
        // 'T'. Every field except the first gets its lowercase letter.
        for (int n = 1; n < blanks.Count; n++) Host.SetGUI("textfield", n, line[(int)(blanks[n].rect.x - 10) / 40].ToString().ToLower());
        Host.Step();
        Assert.True(Host.Click("LangCheck"));
        // inputColors is private and read by reflection. The same list is read again after the
        // second check, so the pad must update it in place.
        var colors = (List<Color>)typeof(LanguagePadScript).GetField("inputColors", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pad);
        var blankColors = Enumerable.Range(0, colors.Count).Where(i => colors[i] != Color.green).Select(i => colors[i]).ToList();
        // Fields that are not green show red for the blank first field and cyan for the lowercase
        // letters, and LangWrong counts 2.
        Assert.Equal(Color.red, blankColors[0]);
        Assert.All(blankColors.Skip(1), c => Assert.Equal(Color.cyan, c));
        Assert.Equal(2, mgs.LangWrong);
        Assert.False(pad.AllCorrect);
        Host.SetGUI("textfield", 0, line[(int)(blanks[0].rect.x - 10) / 40].ToString());
        Host.Step();
        Assert.True(Host.Click("LangCheck"));
        // After the first field gets its exact letter, the pad reports all correct. The lowercase
        // fields stay cyan yet are accepted, and Baldi's anger is 2.
        Assert.True(pad.AllCorrect);
        Assert.Equal(Color.cyan, colors.First(c => c != Color.green));
        Assert.Equal(2, baldi.baldiAnger);
    }

    static (CustomGUI, Text, CanvasGroup) Colours(bool hardcore)
    {
        // Ten notebooks, a puzzle box 10 ahead and a hint board 5 ahead. Both result scenes are
        // registered so either mode can load one, and E is pressed once.
        CustomGUI gui = null; Text hint = null; GameObject shown = null;
        Start(() =>
        {
            Controller().notebooks = 10;
            MainCamera();
            gui = Add<CustomGUI>("ColourPuzzle");
            gui.targetObject = Box("Puzzle", new Vector3(0, 0, 10), Vector3.one).gameObject;
            gui.Hardcore = hardcore;
            var d = Add<AnswerDisplay>("AnswerDisplay");
            d.customGUI = gui;
            d.gc = Object.FindObjectOfType<GameControllerScript>();
            d.answerText = hint = Ui<Text>("Hint");
            d.targetObject = shown = Box("HintBoard", new Vector3(0, 0, 5), Vector3.one).gameObject;
            d.Shuama = Obj("Shuama");
        });
        Host.Register("NormalResults", () => { });
        Host.Register("BigSchoolH", () => { });
        Host.Step();
        Host.Tap(KeyCode.E);
        return (gui, hint, shown.GetComponent<CanvasGroup>());
    }

    static void Pick(List<string> order)
    {
        // Clicks the five colour labels in order, passing each one's position, then Check.
        for (int i = 0; i < 5; i++) Assert.True(Host.ClickGUI(order[i], i));
        Host.ClickGUI("Check");
    }

    [Fact]
    public void ColourOrder()
    {
        var (gui, hint, fade) = Colours(false);
        // The hint shows the first colour of the correct order.
        Assert.Equal(gui.correctOrder[0], hint.text);
        Host.Run(0.5f);
        // The hint board fades in, partly visible at 0.5 s and fully visible by 2.5 s.
        Assert.InRange(fade.alpha, 0.01f, 0.99f);
        Host.Run(2f);
        Assert.Equal(1f, fade.alpha);
        // Check cannot be clicked until E is pressed at the puzzle, and that press sets Yeah to 1.
        Assert.False(Host.ClickGUI("Check"));
        Host.Tap(KeyCode.E);
        Assert.Equal(1f, Object.FindObjectOfType<GameControllerScript>().Yeah);
        var colours = new List<string> { "Red", "Yellow", "Green", "Blue", "Pink" };
        var wrong = gui.correctOrder.ToList();
        // Shifts the third colour to the next name with wrap, so Pink becomes Red ((4+1) mod 5 =
        // 0). The order is then surely wrong.
        wrong[2] = colours[(colours.IndexOf(wrong[2]) + 1) % colours.Count];
        Pick(wrong);
        Assert.True(Host.Logged(LogType.Log, "Wrong answer!"));
        // A wrong answer logs, relocks the cursor and closes the GUI. E reopens it, and Reset
        // clears the picks.
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Host.ClickGUI("Check"));
        Host.Tap(KeyCode.E);
        Assert.True(Host.ClickGUI("Reset"));
        Pick(gui.correctOrder);
        Host.Step();
        // The correct order loads NormalResults in the normal mode and BigSchoolH in the hardcore
        // mode.
        Assert.Equal("NormalResults", Host.Scene);
        (gui, _, _) = Colours(true);
        Host.Run(0.5f);
        Host.Tap(KeyCode.E);
        Pick(gui.correctOrder);
        Host.Step();
        Assert.Equal("BigSchoolH", Host.Scene);
    }

    [Fact]
    public void NumberPad()
    {
        MathProblemGames quiz = null; GameObject panel = null; Camera view = null, ending = null; Text shown = null;
        Start(() =>
        {
            var gc = Controller();
            gc.notebooks = 19;
            quiz = Add<MathProblemGames>("MathProblems");
            var ps = Player();
            view = MainCamera();
            ending = Add<Camera>("EndingCamera");
            ending.enabled = false;
            var cs = Add<CameraSwitch>("CameraSwitch");
            cs.playerCamera = view;
            cs.endingCamera = ending;
            panel = Obj("NumberPad", position: new Vector3(0, 0, 5));
            panel.AddComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            var pad = Add<MathNumberManager>("PadManager");
            pad.panel = panel;
            pad.player = ps.transform;
            pad.ps = ps;
            pad.playerAnswer = Ui<InputField>("PadAnswer");
            pad.checkButton = Ui<Button>("PadCheck");
            pad.displayNumberText = shown = Ui<Text>("PadText");
            foreach (var c in new Component[] { pad.playerAnswer, pad.checkButton, shown }) c.transform.SetParent(panel.transform);
        });
        Host.Step();
        Host.Tap(KeyCode.E);
        // E does nothing at 19 notebooks. At 20 it opens the pad, which shows the quiz's
        // randomNumber.
        Assert.False(panel.activeSelf);
        Object.FindObjectOfType<GameControllerScript>().notebooks = 20;
        Host.Tap(KeyCode.E);
        Assert.True(panel.activeSelf);
        Assert.Equal("Enter the number: " + quiz.randomNumber, shown.text);
        // A wrong number, an empty string and non-numeric text all leave the player camera on.
        foreach (var wrong in new[] { (quiz.randomNumber + 1).ToString(), "", "abc" })
        {
            Host.Type("PadAnswer", wrong);
            Assert.True(Host.Click("PadCheck"));
            Assert.True(view.enabled);
            Assert.False(ending.enabled);
        }
        Host.Type("PadAnswer", quiz.randomNumber.ToString());
        Host.Click("PadCheck");
        // The matching number switches from the player camera to the ending camera.
        Assert.False(view.enabled);
        Assert.True(ending.enabled);
    }

    [Fact]
    public void CodePanel()
    {
        NumControllerScript code = null; RandomNumberController rnc = null; AudioSource music = null; BaldiScript baldi = null;
        var success = Clip("success");
        Start(() =>
        {
            var gc = Controller();
            gc.notebooks = 20;
            var ps = Player();
            rnc = Add<RandomNumberController>("RandomNumbers");
            music = Add<AudioSource>("FCMusic");
            Add<Animator>("Silinda");
            baldi = Add<BaldiScript>("Baldi");
            baldi.gameObject.AddComponent<NavMeshAgent>();
            Add<NavMeshAgent>("Sweep");
            code = Add<NumControllerScript>("CodeController");
            code.panel = Box("CodePanel", new Vector3(0, 0, 5), Vector3.one).gameObject;
            code.mainCamera = MainCamera();
            code.player = ps.transform;
            code.ps = ps;
            code.gc = gc;
            code.audioSource = Add<AudioSource>("PanelSound");
            code.successSound = success;
        });
        Host.Step();
        Host.Tap(KeyCode.E);
        // E opens a panel with 20 sliders.
        Assert.Equal(20, Host.Gui.Count(g => g.kind == "slider"));
        // (v+1) mod 11 always differs from v within 0..10: 10 becomes 0 and 4 becomes 5.
        Host.SetGUI("slider", 3, (rnc.randomNumbers[3] + 1) % 11);
        for (int i = 0; i < 20; i++) if (i != 3) Host.SetGUI("slider", i, rnc.randomNumbers[i]);
        Assert.True(Host.ClickGUI("Check Values"));
        Assert.True(Host.Logged(LogType.Log, "Values do not match!"));
        Host.Step();
        // A mismatch logs, closes the panel and locks the cursor.
        Assert.Empty(Host.Gui);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Host.Tap(KeyCode.E);
        // On reopening only slider 3 is corrected, so the panel keeps the other values between
        // openings.
        Host.SetGUI("slider", 3, rnc.randomNumbers[3]);
        Assert.True(Host.ClickGUI("Check Values"));
        Host.Step();
        Assert.Empty(Host.Gui);
        Assert.True(Host.PlayedClip(success));
        Assert.Equal(0f, music.volume);
        // Success plays the clip, mutes the music, removes every NavMeshAgent, spawns HappySilinda
        // and disables Baldi.
        Assert.Empty(Object.FindObjectsOfType<NavMeshAgent>());
        Assert.NotNull(GameObject.Find("HappySilinda"));
        Assert.False(baldi.enabled);
    }

    // What dragging a slider does: only an active, interactable slider of that name moves.
    static void Drag(string name, float value)
    {
        // Single throws unless exactly one slider has that name.
        var s = Object.FindObjectsOfType<Slider>().Single(x => x.name == name);
        Assert.True(s.isActiveAndEnabled && s.IsInteractable());
        s.value = value;
    }

    static Slider Bar(string name, float min, float max)
    {
        var s = Ui<Slider>(name);
        // wholeNumbers snaps values to integers, so the ints compared with the codes match
        // exactly.
        s.minValue = min; s.maxValue = max; s.wholeNumbers = true;
        return s;
    }

    [Fact]
    public void SliderCode()
    {
        RandomNumberController rnc = null; SliderController sc = null;
        Start(() =>
        {
            rnc = Add<RandomNumberController>("RandomNumbers");
            sc = Add<SliderController>("SliderCode");
            sc.randomNumberController = rnc;
            for (int i = 0; i < sc.sliders.Length; i++) { sc.sliders[i] = Bar("Slider" + i, 0, 10); sc.sliderValues[i] = Ui<Text>("Value" + i); }
            sc.incorrectSlidersText = Ui<Text>("Incorrect");
            sc.allCorrectText = Ui<Text>("AllCorrect");
        });
        Host.Register("Results2", () => { });
        Host.Step();
        int[] code = rnc.randomNumbers;
        int wrong = (code[4] + 1) % 11;
        Drag("Slider4", wrong);
        for (int i = 0; i < sc.sliders.Length; i++) if (i != 4) Drag("Slider" + i, code[i]);
        // The slider number is 1-based, so index 4 shows as 5. The current value goes in
        // parentheses and the expected one in brackets.
        Assert.Equal($"Incorrect Sliders: 5 ({wrong}) [{code[4]}]", sc.incorrectSlidersText.text);
        Assert.False(sc.allCorrectText.gameObject.activeSelf);
        Drag("Slider4", code[4]);
        // Correcting the last slider shows "All Correct!", and the next frame loads Results2.
        Assert.Equal("All Correct!", sc.allCorrectText.text);
        Host.Step();
        Assert.Equal("Results2", Host.Scene);
    }

    [Fact]
    public void TwoSliders()
    {
        PlayerScript ps = null; NumberSlider2 ns2 = null;
        Start(() =>
        {
            ps = Player();
            var ns = Add<NumberSlider>("NumberSlider");
            ns2 = Add<NumberSlider2>("NumberSlider2");
            ns.slider = Bar("First", 100, 150);
            ns2.slider = Bar("Second", 100, 150);
            ns.player = ns2.player = ps;
            ns.ns2 = ns2;
            ns.NumberText = Ui<Text>("FirstNumber");
            ns2.NumberText = Ui<Text>("SecondNumber");
            ns.RightAnswer = Ui<Text>("RightAnswer");
        });
        Host.Register("Results2", () => { });
        Host.Step();
        int a = ps.RandomNumber, b = ps.RandomNumber2;
        // Moves one step away from x while staying within 100..150: up unless x is 150.
        int off(int x) => x < 150 ? x + 1 : x - 1;
        // The first slider goes wrong and then right while the second is wrong. The answer text
        // shows but the scene stays until the second slider changes onto its value.
        Drag("First", off(a));
        Drag("Second", b);
        Drag("Second", off(b));
        Drag("First", a);
        Assert.Equal(1f, ns2.OtherSlider);
        Assert.Equal($"{a}&{b}", GameObject.Find("RightAnswer").GetComponent<Text>().text);
        Host.Step();
        Assert.Equal("Test", Host.Scene);
        Drag("Second", b);
        Host.Step();
        Assert.Equal("Results2", Host.Scene);
    }

    // Moves a slider off the value, then onto it, so a change lands on it.
    static void Match(string name, int value)
    {
        // Steps within 0..10: up one unless the value is 10.
        Drag(name, value < 10 ? value + 1 : value - 1);
        Drag(name, value);
    }

    [Fact]
    public void ArtSliders()
    {
        PlayerScript ps = null; ArtSlider art = null;
        Start(() =>
        {
            ps = Player();
            art = Add<ArtSlider>("Art1");
            art.slider = Bar("Art1", 0, 10);
            art.player = ps;
            art.NumberText = Ui<Text>("ArtNumber");
            art.RightAnswer = Ui<Text>("ArtAnswer");
            var a2 = Add<ArtSlider2>("Art2"); var a3 = Add<ArtSlider3>("Art3"); var a4 = Add<ArtSlider4>("Art4"); var a5 = Add<ArtSlider5>("Art5");
            (a2.slider, a3.slider, a4.slider, a5.slider) = (Bar("Art2", 0, 10), Bar("Art3", 0, 10), Bar("Art4", 0, 10), Bar("Art5", 0, 10));
            a2.player = a3.player = a4.player = a5.player = ps;
            a2.art2 = a3.art2 = a4.art2 = a5.art2 = art;
            (a5.art02, a5.art03, a5.art04) = (a2, a3, a4);
        });
        Host.Register("Results Art", () => { });
        Host.Step();
        // The answer text lists the five numbers joined by '&'.
        Assert.Equal($"{ps.ANum1}&{ps.ANum2}&{ps.ANum3}&{ps.ANum4}&{ps.ANum5}", art.RightAnswer.text);
        Drag("Art1", ps.ANum1);
        Host.Step();
        // Matching Art5 right after Art1 is not enough, so the scene stays "Test".
        Match("Art5", ps.ANum5);
        Host.Step();
        Assert.Equal("Test", Host.Scene);
        Match("Art2", ps.ANum2);
        Match("Art3", ps.ANum3);
        Match("Art4", ps.ANum4);
        // Art5 is matched last, after Art2..Art4 hold their values, and that change loads the
        // results scene.
        Match("Art5", ps.ANum5);
        Host.Step();
        Assert.Equal("Results Art", Host.Scene);
    }

    [Fact]
    public void LanguageDoors()
    {
        LanguageDoorBehavior doors = null; GameControllerScript gc = null; GameObject baldi = null;
        Start(() =>
        {
            gc = Controller();
            doors = Add<LanguageDoorBehavior>("LanguageDoors");
            doors.gc = gc;
            doors.mgs = Add<MathGameScript>("MathGame");
            (doors.Locked1, doors.Locked2, doors.Locked3, doors.FinalChaseLock) = (Obj("Locked1"), Obj("Locked2"), Obj("Locked3"), Obj("FinalChaseLock"));
            (doors.NiceSilinda, doors.Numbers, doors.FCMusic, doors.FCDoor, doors.NFCDoor) = (Obj("NiceSilinda"), Obj("Numbers"), Obj("FCMusic"), Obj("FCDoor"), Obj("NFCDoor"));
            doors.FCMusic.SetActive(false);
            doors.FCDoor.SetActive(false);
            foreach (var n in new[] { "Principal of the Thing", "Sweep", "Sam", "Flasic", "Phonty", "Baldi" }) Add<NavMeshAgent>(n);
            baldi = GameObject.Find("Baldi");
        });
        Host.Step();
        // Numbers hides once the game reaches problem 4.
        Assert.True(doors.Numbers.activeSelf);
        Assert.True(doors.Locked1.activeSelf);
        doors.mgs.problem = 4;
        Host.Step();
        Assert.False(doors.Numbers.activeSelf);
        gc.ActivateSpoopMode();
        Host.Step();
        // Spoop mode hides Locked1 and NiceSilinda and shows Locked2. At 19 notebooks Locked2 and
        // Locked3 both hide.
        Assert.False(doors.Locked1.activeSelf || doors.NiceSilinda.activeSelf);
        Assert.True(doors.Locked2.activeSelf);
        gc.notebooks = 19;
        Host.Step();
        Assert.False(doors.Locked2.activeSelf || doors.Locked3.activeSelf);
        GameObject.Find("Sam").GetComponent<NavMeshAgent>().SetDestination(Vector3.one);
        gc.notebooks = 20;
        // At 20 notebooks every named character except Baldi is moved to (5600,200,150) and loses
        // its agent. Baldi keeps its agent and position.
        Host.Step();
        foreach (var n in new[] { "Principal of the Thing", "Sweep", "Sam", "Flasic", "Phonty" })
        {
            var c = GameObject.Find(n);
            Assert.Equal(new Vector3(5600f, 200f, 150f), c.transform.position);
            Assert.Null(c.GetComponent<NavMeshAgent>());
        }
        Assert.NotNull(baldi.GetComponent<NavMeshAgent>());
        Assert.Equal(Vector3.zero, baldi.transform.position);
        // The lock shows at once, and the music starts between 7.9 and 8.1 s. About 7 s later the
        // lock and NFCDoor hide and FCDoor shows.
        Host.Run(7.9f);
        Assert.False(doors.FCMusic.activeSelf);
        Assert.True(doors.FinalChaseLock.activeSelf);
        Host.Run(0.2f);
        Assert.True(doors.FCMusic.activeSelf);
        Host.Run(7f);
        Assert.False(doors.FinalChaseLock.activeSelf || doors.NFCDoor.activeSelf);
        Assert.True(doors.FCDoor.activeSelf);
    }

    static Campfire Fire(float beatTimer)
    {
        Campfire cf = null;
        Start(() =>
        {
            var gc = Controller();
            gc.notebooks = 3;
            MainCamera();
            var ps = Player();
            cf = Box("FireObject", new Vector3(0, 0, 5), Vector3.one).gameObject.AddComponent<Campfire>();
            (cf.gc, cf.player, cf.Baldi, cf.Text, cf.BeatTimer) = (gc, ps.transform, Obj("Baldi"), Ui<Text>("BeatText"), beatTimer);
            cf.DSS = Add<DifficultySliderScript>("DifficultySlider");
            cf.DSS.slider = Bar("Difficulty", 4, 6);
            Add<FireSizeScript>("Fire").cf = cf;
        });
        Host.Register("GameOver", () => { });
        Host.Register("ResultsMG", () => { });
        Host.Step();
        return cf;
    }

    [Fact]
    public void CampfireFuel()
    {
        var cf = Fire(100f);
        var fire = GameObject.Find("Fire").transform;
        Host.Run(1f);
        // Timerz starts at 30 and drops one per second. The fire's x scale is Timerz/5.
        Assert.Equal(29f, cf.Timerz, 1);
        Assert.Equal(cf.Timerz / 5f, fire.localScale.x, 3);
        float before = cf.Timerz;
        Host.Tap(KeyCode.E);
        // E adds 3·5 + 0.01 + 4·5 − 0.04 = 34.97 and takes the notebooks to 0.
        Assert.Equal(before + 3 * 5 + 0.01f + 4 * 5 - 0.04f, cf.Timerz, 3);
        Host.Run(1.5f);
        Assert.Equal(0, cf.gc.notebooks);
        before = cf.Timerz;
        Host.Tap(KeyCode.E);
        // With no notebooks, E only costs 0.04.
        Assert.Equal(before - 0.04f, cf.Timerz, 3);
        Assert.True(Host.RunUntil(() => Host.Scene == "GameOver", 70f));
        // With a beat timer of 1, ResultsMG loads within about a second instead of GameOver.
        Fire(1f);
        Assert.True(Host.RunUntil(() => Host.Scene == "ResultsMG", 1.1f));
    }

    [Fact]
    public void Phonty()
    {
        GameControllerScript gc = null; PhontyDown down = null;
        Start(() =>
        {
            gc = Controller();
            var ps = Player();
            ps.mouseSensitivity = 1f;
            MainCamera().transform.SetParent(ps.transform);
            var slider = Ui<Slider>("WindSlider");
            Add<WindingPhontyNewScript>("Winder").slider = slider;
            var pt = Add<PhontyTimer>("PhontyTimer");
            (pt.slider, pt.gc, pt.player) = (slider, gc, ps);
            Box("Phonty", new Vector3(0, 0, 10), Vector3.one, "Phonty");
            down = Add<PhontyDown>("PhontyDown");
            (down.PhontyPhonograph, down.WindUp, down.playerTransform) = (Obj("Phonograph"), Obj("WindUp"), ps.transform);
            down.PhontyPhonograph.SetActive(false);
            down.WindUp.SetActive(false);
        });
        Host.Step();
        Drag("WindSlider", 60f);
        // Dragging the wind slider sets PhontyTimer. After 1 s it reads 59, and the slider follows
        // the timer.
        Assert.Equal(60f, gc.PhontyTimer);
        Host.Run(1f);
        Assert.Equal(59f, gc.PhontyTimer, 2);
        Assert.Equal(gc.PhontyTimer, GameObject.Find("WindSlider").GetComponent<Slider>().value);
        Assert.True(down.WindUp.activeSelf);
        Assert.False(down.PhontyPhonograph.activeSelf);
        // Turning 180 units horizontally with sensitivity 1 brings up the phonograph within two
        // frames.
        Host.MouseAxes(180f, 0f);
        Host.Step(2);
        Assert.True(down.PhontyPhonograph.activeSelf);

        PhontyWakeUp wake = null;
        Start(() =>
        {
            MainCamera();
            wake = Add<PhontyWakeUp>("PhontyWakeUp");
            (wake.Phonty, wake.PhontyPhonograph, wake.WindUp) = (Obj("Phonty"), Obj("Phonograph"), Obj("WindUp"));
            wake.Phonty.SetActive(false);
            wake.WindUp.SetActive(false);
        });
        // The phonograph is on at 1.9 s and off by 2.1 s. Phonty and WindUp appear between 6.6 and
        // 6.7 s.
        Host.Run(1.9f);
        Assert.True(wake.PhontyPhonograph.activeSelf);
        Host.Run(0.2f);
        Assert.False(wake.PhontyPhonograph.activeSelf);
        Host.Run(4.5f);
        Assert.False(wake.Phonty.activeSelf || wake.WindUp.activeSelf);
        Host.Run(0.1f);
        Assert.True(wake.Phonty.activeSelf && wake.WindUp.activeSelf);
    }
}
