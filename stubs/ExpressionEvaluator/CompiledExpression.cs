// Stand-in for ExpressionEvaluator.CompiledExpression (a C#-like expression library that is not
// served): the members MainForm.EvaluateExpression calls, handing the parsing and evaluation on to
// DynamicExpresso. Registered objects are variables; registered types can be used by name.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using DynamicExpresso;

namespace ExpressionEvaluator
{
    public class CompiledExpression
    {
        private readonly Dictionary<string, object> registered = new Dictionary<string, object>();
        private bool defaultTypes;
        private Lambda parsed;
        private Func<object> compiled;

        public CompiledExpression()
        {
        }

        public CompiledExpression(string expressionArg)
        {
            StringToParse = expressionArg;
        }

        public string StringToParse { get; set; }

        /// <summary>
        /// Makes the common types (Math, Convert, DateTime, String, …) usable in the expression.
        /// </summary>
        public void RegisterDefaultTypes()
        {
            defaultTypes = true;
        }

        /// <summary>
        /// Registers a Type under a name, or any other object as a variable of its own type.
        /// </summary>
        public void RegisterType(string keyArg, object typeOrValueArg)
        {
            registered[keyArg] = typeOrValueArg;
            parsed = null;
            compiled = null;
        }

        public void Parse()
        {
            Interpreter interpreter = new Interpreter(defaultTypes ? InterpreterOptions.Default : InterpreterOptions.PrimitiveTypes | InterpreterOptions.SystemKeywords);
            foreach (KeyValuePair<string, object> entry in registered)
            {
                if (entry.Value is Type)
                    interpreter.Reference((Type)entry.Value, entry.Key);
                else
                    interpreter.SetVariable(entry.Key, entry.Value, entry.Value == null ? typeof(object) : entry.Value.GetType());
            }
            parsed = interpreter.Parse(StringToParse);
            compiled = null;
        }

        public void Compile()
        {
            if (parsed == null)
                Parse();
            Expression body = parsed.Expression;
            body = body.Type == typeof(void) ? Expression.Block(body, Expression.Constant(null)) : (Expression)Expression.Convert(body, typeof(object));
            compiled = Expression.Lambda<Func<object>>(body).Compile();
        }

        /// <summary>
        /// Runs the expression and returns its value (null for an expression without one).
        /// </summary>
        public object Eval()
        {
            if (compiled == null)
                Compile();
            return compiled();
        }
    }
}
