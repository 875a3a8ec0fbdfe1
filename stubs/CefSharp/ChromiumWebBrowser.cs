// Stand-in for CefSharp's ChromiumWebBrowser (the Chromium browser control, which can't be had here):
// a plain WinForms control that keeps the page's address and the scripts sent to it with ExecuteScriptAsync,
// keeps the .NET objects registered for the page's script (JavascriptObjectRepository.Register), and lets a
// script of the form `name.Method(arg, ...)` reach such an object through EvaluateScriptAsync, the way the
// page's own script calls it. There is no JavaScript engine: the arguments are JavaScript literals only
// (strings in ' or ", numbers, true, false, null).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CefSharp
{
    public interface IWebBrowser
    {
        string Address { get; }
        IJavascriptObjectRepository JavascriptObjectRepository { get; }
        void ExecuteScriptAsync(string script);
    }

    public interface IJavascriptObjectRepository
    {
        /// <summary>Makes objectToBind reachable from the page's script as the global object `name`.</summary>
        void Register(string name, object objectToBind, bool isAsync = false);
        bool IsBound(string name);
    }

    /// <summary>The result of a script: Result is what the script gave (a bound method's return value).</summary>
    public class JavascriptResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public object Result { get; set; }
    }

    public static class WebBrowserExtensions
    {
        public static void ExecuteScriptAsync(this IWebBrowser browser, string script)
        {
            browser.ExecuteScriptAsync(script);
        }

        /// <summary>
        /// Runs `name.Method(args)` against the object registered as name, off the calling thread: a task on the
        /// caller's task scheduler (the thread pool's unless the caller runs under another), so the tasks the method
        /// starts in turn run there too.
        /// </summary>
        public static Task<JavascriptResponse> EvaluateScriptAsync(this IWebBrowser browser, string script)
        {
            var repository = (JavascriptObjectRepository)browser.JavascriptObjectRepository;
            // Unlike CefSharp, which runs the script as JavaScript in the page, this stub
            // evaluates nothing: it parses one `name.Method(literals)` call with ScriptCall and
            // invokes the registered .NET object's method directly through reflection. Any other
            // script, even valid JavaScript, comes back as a failed response with a SyntaxError
            // message.
            return Task.Factory.StartNew(() => repository.Evaluate(script));
        }
    }

    public class JavascriptObjectRepository : IJavascriptObjectRepository
    {
        private readonly Dictionary<string, object> _objects = new Dictionary<string, object>();

        public void Register(string name, object objectToBind, bool isAsync = false)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("name");
            if (objectToBind == null) throw new ArgumentNullException(nameof(objectToBind));
            lock (_objects)
            {
                if (_objects.ContainsKey(name)) throw new ArgumentException("Object already bound: " + name);
                // isAsync is ignored here. In CefSharp, an object registered with isAsync true has
                // methods that return a Promise to the page; in this stub every call returns the
                // method's value directly.
                _objects.Add(name, objectToBind);
            }
        }

        public bool IsBound(string name)
        {
            lock (_objects) return _objects.ContainsKey(name);
        }

        internal JavascriptResponse Evaluate(string script)
        {
            try
            {
                var call = new ScriptCall(script);
                object target;
                lock (_objects)
                {
                    if (!_objects.TryGetValue(call.ObjectName, out target))
                        return Fail("Uncaught ReferenceError: " + call.ObjectName + " is not defined");
                }
                // The page may use the .NET name or its camelCase form (validateUserInfo).
                var methods = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .Where(m => !m.IsSpecialName && m.DeclaringType != typeof(object))
                    .Where(m => m.Name == call.Method || CamelCase(m.Name) == call.Method)
                    .OrderBy(m => m.Name == call.Method ? 0 : 1).ThenBy(m => Math.Abs(m.GetParameters().Length - call.Arguments.Count))
                    .ToList();
                if (methods.Count == 0)
                    return Fail("Uncaught TypeError: " + call.ObjectName + "." + call.Method + " is not a function");
                foreach (var method in methods)
                {
                    object[] args;
                    if (!TryBind(method.GetParameters(), call.Arguments, out args)) continue;
                    try
                    {
                        return new JavascriptResponse { Success = true, Result = method.Invoke(target, args) };
                    }
                    catch (TargetInvocationException ex)
                    {
                        return Fail(ex.InnerException.Message);
                    }
                }
                return Fail("No method " + call.Method + " takes these " + call.Arguments.Count + " arguments");
            }
            catch (FormatException ex)
            {
                return Fail("Uncaught SyntaxError: " + ex.Message);
            }
        }

        private static JavascriptResponse Fail(string message)
        {
            return new JavascriptResponse { Success = false, Message = message };
        }

        private static string CamelCase(string name)
        {
            return name.Length == 0 ? name : char.ToLowerInvariant(name[0]) + name.Substring(1);
        }

        /// <summary>Converts the script's values to the parameters; missing trailing arguments take the parameter's default.</summary>
        private static bool TryBind(ParameterInfo[] parameters, List<object> values, out object[] args)
        {
            args = new object[parameters.Length];
            if (values.Count > parameters.Length) return false;
            for (int i = 0; i < parameters.Length; i++)
            {
                var type = parameters[i].ParameterType;
                if (i >= values.Count)
                {
                    if (!parameters[i].IsOptional) return false;
                    args[i] = parameters[i].DefaultValue == DBNull.Value ? null : parameters[i].DefaultValue;
                    continue;
                }
                var value = values[i];
                var underlying = Nullable.GetUnderlyingType(type) ?? type;
                if (value == null)
                {
                    if (type.IsValueType && underlying == type) return false;
                    args[i] = null;
                }
                else if (type.IsInstanceOfType(value))
                {
                    args[i] = value;
                }
                else if (underlying.IsEnum && value is double)
                {
                    args[i] = Enum.ToObject(underlying, Convert.ToInt64(value));
                }
                else if (value is string && underlying != typeof(string) && !(underlying.IsPrimitive || underlying == typeof(decimal)))
                {
                    return false;
                }
                else
                {
                    try
                    {
                        args[i] = Convert.ChangeType(value, underlying, CultureInfo.InvariantCulture);
                    }
                    catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }

    /// <summary>A parsed `name.Method(arg, ...)`, with an optional trailing semicolon.</summary>
    internal class ScriptCall
    {
        private readonly string _text;
        private int _pos;

        public ScriptCall(string script)
        {
            _text = script ?? string.Empty;
            ObjectName = Identifier();
            Expect('.');
            Method = Identifier();
            Expect('(');
            SkipSpace();
            if (Peek() != ')')
            {
                while (true)
                {
                    Arguments.Add(Literal());
                    SkipSpace();
                    if (Peek() == ',') { _pos++; continue; }
                    break;
                }
            }
            Expect(')');
            SkipSpace();
            if (Peek() == ';') _pos++;
            SkipSpace();
            if (_pos != _text.Length) throw new FormatException("Unexpected '" + _text.Substring(_pos) + "'");
        }

        public string ObjectName { get; private set; }
        public string Method { get; private set; }
        public List<object> Arguments { get; } = new List<object>();

        private char Peek()
        {
            return _pos < _text.Length ? _text[_pos] : '\0';
        }

        private void SkipSpace()
        {
            while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos])) _pos++;
        }

        private void Expect(char c)
        {
            SkipSpace();
            if (Peek() != c) throw new FormatException("Expected '" + c + "' at " + _pos);
            _pos++;
        }

        private string Identifier()
        {
            SkipSpace();
            int start = _pos;
            while (_pos < _text.Length && (char.IsLetterOrDigit(_text[_pos]) || _text[_pos] == '_' || _text[_pos] == '$')) _pos++;
            if (_pos == start || char.IsDigit(_text[start])) throw new FormatException("Expected a name at " + start);
            return _text.Substring(start, _pos - start);
        }

        /// <summary>A string, a number (as double), true, false or null.</summary>
        private object Literal()
        {
            SkipSpace();
            var c = Peek();
            if (c == '\'' || c == '"') return StringLiteral(c);
            int start = _pos;
            while (_pos < _text.Length && (char.IsLetterOrDigit(_text[_pos]) || "+-.".IndexOf(_text[_pos]) >= 0)) _pos++;
            var word = _text.Substring(start, _pos - start);
            if (word == "true") return true;
            if (word == "false") return false;
            if (word == "null" || word == "undefined") return null;
            double number;
            if (double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return number;
            throw new FormatException("Unexpected '" + word + "' at " + start);
        }

        private string StringLiteral(char quote)
        {
            var sb = new StringBuilder();
            _pos++;
            while (true)
            {
                if (_pos >= _text.Length) throw new FormatException("Unterminated string");
                var c = _text[_pos++];
                if (c == quote) return sb.ToString();
                if (c != '\\') { sb.Append(c); continue; }
                if (_pos >= _text.Length) throw new FormatException("Unterminated string");
                var e = _text[_pos++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case '0': sb.Append('\0'); break;
                    case 'u':
                        if (_pos + 4 > _text.Length) throw new FormatException("Bad \\u escape");
                        sb.Append((char)int.Parse(_text.Substring(_pos, 4), NumberStyles.HexNumber));
                        _pos += 4;
                        break;
                    default: sb.Append(e); break;
                }
            }
        }
    }
}

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private readonly List<string> _scripts = new List<string>();

        public ChromiumWebBrowser(string address)
        {
            // Unlike CefSharp, where the control loads this address into Chromium, the stub only
            // stores it; no page is fetched or shown.
            Address = address;
            Dock = DockStyle.Fill;
        }

        public string Address { get; private set; }

        /// <summary>The .NET objects the page's script can reach by name.</summary>
        public IJavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();

        /// <summary>The scripts sent to the page, oldest first.</summary>
        public IList<string> Scripts
        {
            // CefSharp's ChromiumWebBrowser has no such list. This stub gives a snapshot copy, so
            // callers can read what was sent while scripts keep arriving.
            get { lock (_scripts) return _scripts.ToArray(); }
        }

        void IWebBrowser.ExecuteScriptAsync(string script)
        {
            // CefSharp runs the script in the page's main frame; this stub only records it in
            // Scripts and runs nothing.
            lock (_scripts) _scripts.Add(script);
        }
    }
}
