/*
 * In-game debug console drawn with IMGUI and kept as one instance: the static constructor creates
 * a persistent GameObject carrying it, and Init deletes the old error log file, hooks Unity's log
 * callback and registers the built-in commands. AddFunc maps each command's text keys and its
 * numeric index to a Command in _funcs, and SetCmdType groups index ranges into named categories
 * for help. A four-finger corner touch opens the panel, and typed lines are split on spaces and
 * dispatched to the matching handler. All output is prepended to one text buffer capped at 2048
 * characters, and the static Log and LogError methods feed it when enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public class Console : MonoBehaviour {
    #region 要打印的调试信息
    private const int BUTTON_WIDHT = 80;
    private const int LABEL_WIDHT = 100;
    private const int INPUT_HEIGHT = 25;
    //是否显示控制台
    private bool _isShow = false;
    //计数指令
    private int _count = 0;
    //编号
    private int _index = 0;
    //是否调出日志
    private bool _useLog = false;
    //是否捕捉到错误异常
    private bool _catchException = false;
    /// <summary>
    /// When true, the buffer is drawn in an editable TextArea instead of a Label; set by the edit
    /// command.
    /// </summary>
    private bool _isViewHistroy = false;
    //调试文件目录
    private string _filePath;
    //现有指令
    private List<string> _histroy = new List<string>();
    //指令集合(统一管理id)
    private List<Command> _commands = new List<Command>();
    //所有调试显示的文本
    private string _textList = "这里显示调试内容";
    private List<string> _history_text = new List<string>();
    private int _history_index = -1;
    //输入文字
    private string _input = string.Empty;
    private int _cmd_id = 0;

    /// <summary>
    /// Categories in the order they were set; each one's end is written when the next category is
    /// set, so the last keeps end 0, which ShowHelp reads as up to the last command.
    /// </summary>
    private List<CmdType> _type = new List<CmdType>();
    #endregion
    //指令处理集合
    protected Dictionary<string, Command> _funcs = new Dictionary<string, Command>();

    private static Console _inst = null;

    /// <summary>
    /// Screen corners in touch coordinates, read once when the class is first initialized.
    /// </summary>
    private static Vector2[] _hitPoint = new Vector2[]{
        new Vector2(0,0),   //左 上
        new Vector2(Screen.width,0),//右 上
        new Vector2(0,Screen.height),//左 下
        new Vector2(Screen.width,Screen.height)   //右 下
    };
    /// <summary>
    /// Per-corner flags rebuilt on every four-touch OnGUI check.
    /// </summary>
    private static bool[] _isHit = new bool[4] { false, false, false, false };

    /// <summary>
    /// Runs once on the first use of Console, so the first I(), Log or LogError call is what builds
    /// the instance; _inst is set before Init so LogCallback can be registered through it.
    /// </summary>
    static Console() {
        _inst = null;
        //此脚本必然继承自MonoBehaviour所以直接创建脚本的方式来引入
        GameObject obj = new GameObject("____GMConsole");
        _inst = obj.AddComponent<Console>();
        _inst.Init();
    }
    /// <summary>
    /// 添加指令
    /// </summary>
    /// <param name="detail">指令描述</param>
    /// <param name="func">执行函数</param>
    /// <param name="keys">指令字符串</param>
    public void AddFunc(string detail, CommandEventHandler func, params string[] keys) {
        try {
            // The index is the current list length, e.g. after SetCmdType(100, ...) has padded the
            // list to 100 slots, the next command gets index 100 and key 100.
            Command cmd = new Command(detail, func, _commands.Count, keys);
            //添加键值对应指令
            for (int i = 0; i < keys.Length; i++) {
                _funcs.Add(keys[i], cmd);
            }
            _funcs.Add(_commands.Count.ToString(), cmd);
            _commands.Add(cmd);
        } catch (Exception ex) {
            Add("填加控制台指令[" + keys[0] + ":" + detail + "]时出错:" + ex);
        }
    }
    /// <summary>
    /// 设置类型名
    /// </summary>
    /// <param name="type_name">类型名</param>
    public void SetCmdType(int startId, string type_name, string alias_name) {
        // Closes the previous category at this start, e.g. base at 0 then game at 100 makes base
        // cover 0 to 100.
        if (_type.Count != 0) {
            _type[_type.Count - 1].end = startId;
        }
        CmdType ctype = new CmdType();
        ctype.type = type_name;
        ctype.alias = alias_name;
        ctype.start = startId;
        ctype.end = 0;
        _type.Add(ctype);
        // Pads _commands with nulls up to startId so the next AddFunc gets that index; if more
        // commands already exist, it only reports it and numbering goes on from the current count.
        // Help and find skip the null slots.
        if (_commands.Count > startId) {
            Add("控制台设置下一次索引时，指令索引已经超出,设置索引:" + startId + "　当前索引:" + _commands.Count);
        } else {
            for (int i = 0, len = startId - _commands.Count; i < len; i++) {
                _commands.Add(null);
            }
        }
    }
    public static Console I() {
        return _inst;
    }
    private void Init() {
        // Each launch starts with an empty error log under persistentDataPath.
        _filePath = Application.persistentDataPath + "/game_log.txt";
        if (File.Exists(_filePath)) {
            File.Delete(_filePath);
        }
        Application.RegisterLogCallback(_inst.LogCallback);
        //设置类型开始
        SetCmdType(0, "基础", "base");
        RegeditFunc();
        RegeditGMFunc();
        DontDestroyOnLoad(this);
    }
    public bool isShow {
        get { return _isShow; }
    }
    /// <summary>
    /// Errors and exceptions are always appended to the file; with catchException on, they also go
    /// to the panel and open it. Other log types are written to the file only when they carry a
    /// stack trace.
    /// </summary>
    private void LogCallback(string condition, string stackTrace, LogType type) {
        switch (type) {
            case LogType.Error:
            case LogType.Exception:
                using (StreamWriter sw = new StreamWriter(_filePath, true, System.Text.Encoding.UTF8)) {
                    sw.WriteLine(DateTime.Now.ToString("hh:mm:ss.ffff [ERROR]:\r\n"));
                    sw.WriteLine("STACK TRACE:" + stackTrace);
                    sw.WriteLine("CONDITION:" + condition);
                    sw.WriteLine("\r\n");
                }
                if (_catchException) {
                    // Since _Add prepends, the panel reads top to bottom ERROR, STACK TRACE:, the
                    // stack lines last first, CONDITION, TYPE.
                    _Add("TYPE:" + type.ToString(), false);
                    _Add("CONDITION:" + condition, false);
                    string[] lines = stackTrace.Split('\n');
                    for (int i = 0; i < lines.Length; ++i) {
                        _Add("\t" + lines[i], false);
                    }
                    _Add("STACK TRACE:", false);
                    _Add("ERROR", false);
                    _isShow = true;
                }
                break;
            default:
                if (!string.IsNullOrEmpty(stackTrace)) {
                    using (StreamWriter sw = new StreamWriter(_filePath, true, System.Text.Encoding.UTF8)) {
                        sw.WriteLine((DateTime.Now.ToString("hh:mm:ss.ffff ") + type.ToString()));
                        sw.WriteLine(stackTrace);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 主动打印日志
    /// </summary>
    public static bool LogError(string text) {
        if (!_inst) return false;
        using (StreamWriter sw = new StreamWriter(_inst._filePath, true, System.Text.Encoding.UTF8)) {
            sw.WriteLine(DateTime.Now.ToString("hh:mm:ss.ffff [LOG-ERROR]:\r\n"));
            sw.WriteLine(text);
            sw.WriteLine("\r\n");
        }
        if (_inst._catchException) {
            _inst._isShow = true;
            _inst.Add(DateTime.Now.ToString("hh:mm:ss.ffff [ERROR]:") + text);
            return true;
        }
        return false;
    }
    /// <summary>
    /// 主动打印日志
    /// </summary>
    public static bool Log(string text) {
        if (!_inst) return false;
        if (!_inst._useLog) return false;
        _inst._isShow = true;
        _inst.Add(DateTime.Now.ToString("hh:mm:ss.ffff ") + text);
        return true;
    }
    public static bool Log(string text, string type) {
        if (!_inst) return false;
        if (!_inst._useLog) return false;
        _inst._isShow = true;
        _inst.Add(DateTime.Now.ToString("hh:mm:ss.ffff") + " [" + type + "]:" + text);
        return true;
    }
    /// <summary>
    /// 添加调试信息
    /// </summary>
    /// <param name="text"></param>
    public void Add(string text) {
        _Add(text, true);
    }
    /// <summary>
    /// Newest text goes on top; cutting to the first 2048 characters drops the oldest lines,
    /// possibly mid-line.
    /// </summary>
    private void _Add(string text, bool isTab) {
        if (isTab) {
            _textList = "\t" + text + "\n" + _textList;
        } else {
            _textList = text + "\n" + _textList;
        }
        if (_textList.Length > 2048) {
            _textList = _textList.Substring(0, 2048);
        }
    }
    private string GetShowText() {
        return _textList;
    }
    private void Awake() {
        DontDestroyOnLoad(this);
    }
    void OnGUI() {
        //多点触控打开控制台面板
        if (!_isShow) {
            // While hidden, the panel opens only when exactly four touches each land within 100
            // pixels of a different corner.
            if (Input.touchCount == 4) {
                for (int i = 0, j = _isHit.Length; i < j; i++) {
                    _isHit[i] = false;
                }
                {
                    Vector2 touchPoint;
                    for (int i = 0, j = Input.touchCount; i < j; i++) {
                        touchPoint = Input.GetTouch(i).position;
                        // A touch claims the first unclaimed corner it is near and stops, so two
                        // fingers at one corner count once.
                        for (int k = 0, len = _isHit.Length; k < len; k++) {
                            if (!_isHit[k] && Vector2.Distance(touchPoint, _hitPoint[k]) <= 100) {
                                _isHit[k] = true;
                                break;
                            }
                        }
                    }
                }
                int hitCount = 0;
                for (int i = 0, j = _isHit.Length; i < j; i++) {
                    if (_isHit[i]) hitCount++;
                }
                if (hitCount == _isHit.Length) {
                    // Logged before the flag flips, so it records false.
                    Add("Log Switch(touch):" + _isShow);
                    _isShow = true;
                }
            }
            return;
        }
        GUI.Box(new Rect(0, 0, 100, INPUT_HEIGHT), "请输入调试指令");
        _input = GUI.TextField(new Rect(100, 0, Screen.width - 320 - LABEL_WIDHT, INPUT_HEIGHT), _input);

        // Matches any event carrying the Return key code; once the first SendCmd has cleared the
        // input, a repeat call returns at once.
        if (Event.current.keyCode == KeyCode.Return) {
            SendCmd();
        }
        // Up and Down walk the history with wrap-around, e.g. with three entries and _index 2, Up
        // gives 1 and Down gives 0.
        if(_histroy.Count>0 && Event.current.isKey) {
            switch(Event.current.keyCode) {
                case KeyCode.UpArrow:
                    _index--;
                    if(_index<0) {
                        _index = _histroy.Count - 1;
                    }
                    _input = _histroy[_index];
                break;
                case KeyCode.DownArrow:
                    _index++;
                    if(_index>=_histroy.Count) {
                        _index = 0;
                    }
                    _input = _histroy[_index];
                break;
            }
        }
        //发送指令按钮
        if (GUI.Button(new Rect(Screen.width - 320, 0, BUTTON_WIDHT, INPUT_HEIGHT), "发送指令")) {
            SendCmd();
        }
        if (GUI.Button(new Rect(Screen.width - 240, 0, BUTTON_WIDHT, INPUT_HEIGHT), "help")) {
            // An end beyond the list is clamped, so this lists every command.
            ShowHelp(0, 10000);
        }
        if (GUI.Button(new Rect(Screen.width - 160, 0, BUTTON_WIDHT, INPUT_HEIGHT), "清除文字")) {
            _textList = string.Empty;
            _input = string.Empty;
        }
        //关闭控制台面板
        if (GUI.Button(new Rect(Screen.width - BUTTON_WIDHT, 0, BUTTON_WIDHT, INPUT_HEIGHT), "X")) {
            _isShow = false;
        }
        //打印调试信息
        if (_isViewHistroy) {
            GUI.TextArea(new Rect(0, INPUT_HEIGHT, Screen.width, Screen.height - INPUT_HEIGHT), _textList);
        } else {
            GUI.Label(new Rect(0, INPUT_HEIGHT, Screen.width, Screen.height - INPUT_HEIGHT), _textList);
        }        
    }
    
    /// <summary>
    /// 发送指令
    /// </summary>
    private void SendCmd() {
        if (string.IsNullOrEmpty(_input)) return;

        // Splitting on single spaces keeps empty tokens, so double spaces produce empty
        // parameters; the trimmed first token is the key, e.g. h 0 5 runs help with {0, 5}.
        string[] param = _input.Split(new char[]{' '});
        _count++;
        _Add("指令(" + _count.ToString() + "):" + _input, false);
        string[] tmp = new string[param.Length - 1];
        for (int i = 0; i < tmp.Length; i++) {
            tmp[i] = param[i + 1];
        }
        string cmd = param[0].Trim();
        Command command;
        if (_funcs.TryGetValue(cmd, out command)) {
            command.Exec(tmp);
        } else {
            Add("指令未找到:" + _input + " 请使用find/help查找指令");
        }
		// History keeps distinct lines only, dropping the oldest beyond ten; a repeated line keeps
		// its old position instead of moving to the end.
		bool hasInput = false;
		for(int i = 0, len = _histroy.Count; i < len; i ++) {
			if(_histroy[i]==_input) {
				hasInput = true;
				break;
			}
		}
		if(!hasInput) {
			_histroy.Add(_input);
			while(_histroy.Count>10) {
				_histroy.RemoveAt(0);
			}
		}
		// Points at the newest entry, so the first Up shows the one before it (with a single entry
		// it wraps back to that entry).
		_index = _histroy.Count-1;
        _input = string.Empty;
    }
    public void ShowHelp() {
        Add("指令分类:");
        for (int i = 0; i < _type.Count; ++i) {
            CmdType t = _type[i];
            Add("\t" + t.Help());
        }
        Add("输入以下格式查询详细帮助:");
        Add("\th 类型名/别名");
        Add("\th 索引");
        Add("\th 起始索引,终止索引");
    }
    /// <summary>
    /// Clamps start and end to the list; an end of 0, a negative end or one too large means up to
    /// the last command, and only non-null slots are printed and counted.
    /// </summary>
    public void ShowHelp(int start, int end) {
        if (start < 0) {
            start = 0;
        }
        if (start > _commands.Count) {
            start = _commands.Count - 1;
        }
        if (end == 0) {
            end = _commands.Count;
        }
        if (end < 0 || end > _commands.Count) {
            end = _commands.Count;
        }
        int count = 0;
        for (int i = start; i < end; ++i) {
            Command cmd = _commands[i];
            if (cmd != null) {
                Add(cmd.Help());
                count++;
            }
        }
        Add("指令数量:" + count);
    }
    /// <summary>
    /// Its key string joins the index and aliases with |, e.g. 1|help|h|?, which Help prints with
    /// the description.
    /// </summary>
    protected class Command {
        private string _detail;
        private string _keys;
        private CommandEventHandler _func;
        public Command(string detail, CommandEventHandler func, int index, params string[] cmd_keys) {
            _detail = detail;
            _func = func;
            _keys = index.ToString();
            foreach (string s in cmd_keys) {
                _keys += "|" + s;
            }
        }
        public void Exec(string[] param) {
            this._func(param);
        }
        public string Help() {
            return string.Format("{0} {1}", _keys, _detail);
        }
        /// <summary>
        /// Case-sensitive substring match on the description or key string, so a digit like 1 also
        /// matches indexes containing it.
        /// </summary>
        public bool IsFind(string find_text) {
            if (_detail.IndexOf(find_text) >= 0 || _keys.IndexOf(find_text) >= 0) {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// Named range of command indexes; start is inclusive and end is the next category's start.
    /// </summary>
    protected class CmdType {
        public string type;
        public string alias;
        public int start;
        public int end;
        //打印指令
        public string Help() {
            return "类型名:[" + type + "] 别名:[" + alias + "] 起始编号:[" + start + "] 结束编号:[" + end + "]";
        }
    }
    public delegate void CommandEventHandler(string[] param);
    /// <summary>
    /// Scratch field holding each handler just before AddFunc registers it.
    /// </summary>
    private static CommandEventHandler tu;

    private void RegeditFunc() {
        //查找相应的指令并打印相应的信息
        tu = delegate(string[] param) {
            // With an empty key, every command is listed through ShowHelp(0, 0).
            string key = StringTool.ToString(param, 0);
            if (key.Length == 0) {
                ShowHelp(0, 0);
                return;
            }
            int count = 0;
            foreach (Command com in _commands) {
                if (com != null && com.IsFind(key)) {
                    Add(com.Help());
                    ++count;
                }
            }
            Add("共找到" + count + "条");
        };
        AddFunc("查找控制台指令(无参时显示所有指令),参数:要查找的字符串", tu, new string[] { "find", "f" });
        // One number prints that index, two numbers a range, and a category name or alias that
        // category's range, e.g. h game lists from 100 to the end; anything else prints the
        // category summary.
        tu = delegate(string[] param) {
            if (param.Length > 0) {
                //是数字
                if (StringTool.IsNumber(param, 0)) {
                    //指令详细信息
                    if (param.Length == 1) {
                        int index = StringTool.ToInt(param, 0);
                        if (index < 0 || index >= _commands.Count) {
                            Add("指令索引越界:" + index);
                            return;
                        }
                        if (_commands[index] != null) {
                            Add(_commands[index].Help());
                        } else {
                            Add("指令索引不存在:" + index);
                        }
                    } else {
                        ShowHelp(StringTool.ToInt(param, 0), StringTool.ToInt(param, 1));
                    }
                } else {
                    string key = StringTool.ToString(param, 0);
                    for (int i = 0; i < _type.Count; ++i) {
                        CmdType t = _type[i];
                        if (t.type == key || t.alias == key) {
                            Add(t.Help());
                            ShowHelp(t.start, t.end);
                            return;
                        }
                    }
                    ShowHelp();
                }
            } else {
                ShowHelp();
            }
        };
        AddFunc("帮助:显示控制台所有指令及详细信息,参数:[起始索引],[终止索引]", tu, new string[] { "help", "h", "?" });
        //关闭控制台
        tu = delegate(string[] param) {
            _isShow = false;
        };
        AddFunc("关闭控制台", tu, new string[] { "close" });
        tu = delegate(string[] param) {
            Add("屏幕分辨率 宽:" + Screen.width + " 高:" + Screen.height + " dpi:" + Screen.dpi);
            Add("当前分辨率 宽:" + Screen.currentResolution.width + " 高:" + Screen.currentResolution.height + " 刷新:" + Screen.currentResolution.refreshRate);
            Resolution[] arr = Screen.GetResolution;
            for (int i = 0; i < arr.Length; i++) {
                Add("\t宽:" + arr[i].width + " 高:" + arr[i].height + " 刷新:" + arr[i].refreshRate);
            }
        };
        AddFunc("查询屏幕分辨率", tu, new string[] { "screenSize" });
        tu = delegate(string[] param) {
            // Copies the whole panel buffer to the system clipboard through NGUITools.
            NGUITools.clipboard = GetShowText();
            Add("所有数据已经拷贝到剪切板中");
        };
        AddFunc("拷贝面板文字", tu, new string[] { "copy" });
        tu = delegate(string[] param) {
            // Turns on routing of errors to the panel in LogCallback and LogError.
            _catchException = StringTool.ToBool(param, 0);
            Add("捕捉错误异常状态:" + _catchException);
        };
        AddFunc("是否捕捉错误异常,参数:0/1", tu, new string[] { "catchException", "c" });
        tu = delegate(string[] param) {
            _useLog = StringTool.ToBool(param, 0);
            Add("记录日志状态:" + _useLog);
        };
        AddFunc("是否记录日志,参数:0/1", tu, new string[] { "log" });
        tu = delegate(string[] param) {
            _isViewHistroy = StringTool.ToBool(param, 0);
            Add("切换调试文字为查看或编辑:" + _isViewHistroy);
        };
        AddFunc("切换调试文字为查看或编辑,参数:0/1", tu, new string[] { "edit" });
        AddFunc("编辑游戏时钟比率,参数:0~1", tu = (param) => {
            // Writes Time.timeScale directly, e.g. 0.5 halves game-time speed and 0 freezes
            // time-scaled updates.
            Time.timeScale = StringTool.ToFloat(param, 0);
            Add("游戏时钟比率:" + Time.timeScale);
        }, new string[] { "timeScale", "t" });
    }
    private void RegeditGMFunc() {
        SetCmdType(LABEL_WIDHT, "游戏", "game");
        AddFunc("显示游戏fps,参数:1-打开 0-关闭", delegate(string[] param) {
            // No argument turns the display off; any nonzero integer turns it on.
            warGUIfps.isShowFps = param.Length == 0 ? false : (int.Parse(param[0]) == 0 ? false : true);
            I().Add("当前fps状态为:" + warGUIfps.isShowFps);
            PopupTipInfoMsg.SetMsg("当前fps状态为:" + warGUIfps.isShowFps, 10.0f);
        }, "fps");
    }
}
