// Framework replacement: Cyrotor.Unity.Simulation.Advanced, the formula interpreter. A formula
// is infix arithmetic (+ - * / ^, parentheses, unary minus) over numbers and variables written
// $(Name): a value registered in the context, else a property of the context's object.
namespace Cyrotor.Unity.Simulation.Advanced
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// What a formula's variables stand for.
    /// </summary>
    public class InterpreterContext
    {
        private readonly Dictionary<StaticString, object> registers = new Dictionary<StaticString, object>();

        public InterpreterContext(SimulationObject simulationObject)
        {
            this.SimulationObject = simulationObject;
        }

        public SimulationObject SimulationObject { get; set; }

        public void Register(StaticString name, object value)
        {
            this.registers[name] = value;
        }

        /// <summary>
        /// Gets a variable: a registered value, else a property of the object, else zero.
        /// </summary>
        internal float GetValue(StaticString name)
        {
            object value;
            if (this.registers.TryGetValue(name, out value))
            {
                return Convert.ToSingle(value, CultureInfo.InvariantCulture);
            }

            return this.SimulationObject == null ? 0f : this.SimulationObject.Evaluate(name);
        }
    }

    /// <summary>
    /// Turns formulas into postfix tokens and works them out.
    /// </summary>
    public static class Interpreter
    {
        private const string UnaryMinus = "neg";

        private static readonly Dictionary<string, object[]> Transformed = new Dictionary<string, object[]>();

        /// <summary>
        /// Turns an infix formula into postfix tokens: floats, variable names (StaticString) and
        /// operators (string).
        /// </summary>
        public static object[] InfixTransform(string formula)
        {
            List<object> output = new List<object>();
            Stack<string> operators = new Stack<string>();
            bool expectOperand = true;
            int index = 0;
            while (index < formula.Length)
            {
                char character = formula[index];
                if (char.IsWhiteSpace(character))
                {
                    index++;
                }
                else if (char.IsDigit(character) || character == '.')
                {
                    int start = index;
                    while (index < formula.Length && (char.IsDigit(formula[index]) || formula[index] == '.'))
                    {
                        index++;
                    }

                    output.Add(float.Parse(formula.Substring(start, index - start), CultureInfo.InvariantCulture));
                    expectOperand = false;
                }
                else if (character == '$')
                {
                    int end = formula.IndexOf(')', index);
                    if (end < 0 || index + 1 >= formula.Length || formula[index + 1] != '(')
                    {
                        throw new FormatException("A variable is written $(Name): " + formula);
                    }

                    output.Add(new StaticString(formula.Substring(index + 2, end - index - 2).Trim()));
                    index = end + 1;
                    expectOperand = false;
                }
                else if (character == '(')
                {
                    operators.Push("(");
                    index++;
                    expectOperand = true;
                }
                else if (character == ')')
                {
                    while (operators.Count > 0 && operators.Peek() != "(")
                    {
                        output.Add(operators.Pop());
                    }

                    if (operators.Count == 0)
                    {
                        throw new FormatException("Unbalanced parentheses: " + formula);
                    }

                    operators.Pop();
                    index++;
                    expectOperand = false;
                }
                else if ("+-*/^".IndexOf(character) >= 0)
                {
                    string op = (character == '-' && expectOperand) ? Interpreter.UnaryMinus : character.ToString();
                    while (operators.Count > 0 && operators.Peek() != "(" && Interpreter.Binds(operators.Peek(), op))
                    {
                        output.Add(operators.Pop());
                    }

                    operators.Push(op);
                    index++;
                    expectOperand = true;
                }
                else
                {
                    throw new FormatException(string.Format("Unexpected '{0}' in formula: {1}", character, formula));
                }
            }

            while (operators.Count > 0)
            {
                string op = operators.Pop();
                if (op == "(")
                {
                    throw new FormatException("Unbalanced parentheses: " + formula);
                }

                output.Add(op);
            }

            return output.ToArray();
        }

        /// <summary>
        /// Works out postfix tokens; the result is a float.
        /// </summary>
        public static object Execute(object[] tokens, InterpreterContext context)
        {
            Stack<float> stack = new Stack<float>();
            foreach (object token in tokens)
            {
                if (token is float)
                {
                    stack.Push((float)token);
                }
                else if (token is StaticString)
                {
                    stack.Push(context.GetValue((StaticString)token));
                }
                else if ((string)token == Interpreter.UnaryMinus)
                {
                    stack.Push(-stack.Pop());
                }
                else
                {
                    float right = stack.Pop();
                    float left = stack.Pop();
                    switch ((string)token)
                    {
                        case "+":
                            stack.Push(left + right);
                            break;
                        case "-":
                            stack.Push(left - right);
                            break;
                        case "*":
                            stack.Push(left * right);
                            break;
                        case "/":
                            stack.Push(left / right);
                            break;
                        default:
                            stack.Push((float)Math.Pow(left, right));
                            break;
                    }
                }
            }

            return stack.Count == 1 ? (object)stack.Pop() : null;
        }

        /// <summary>
        /// Works out a formula, keeping its tokens for the next time.
        /// </summary>
        internal static float Evaluate(string formula, InterpreterContext context)
        {
            object[] tokens;
            if (!Interpreter.Transformed.TryGetValue(formula, out tokens))
            {
                tokens = Interpreter.InfixTransform(formula);
                Interpreter.Transformed.Add(formula, tokens);
            }

            object result = Interpreter.Execute(tokens, context);
            return result == null ? 0f : (float)result;
        }

        /// <summary>
        /// Whether the operator on the stack is applied before the incoming one.
        /// </summary>
        private static bool Binds(string stacked, string incoming)
        {
            int stackedPrecedence = Interpreter.Precedence(stacked);
            int incomingPrecedence = Interpreter.Precedence(incoming);
            bool rightAssociative = incoming == "^" || incoming == Interpreter.UnaryMinus;
            return rightAssociative ? stackedPrecedence > incomingPrecedence : stackedPrecedence >= incomingPrecedence;
        }

        private static int Precedence(string op)
        {
            switch (op)
            {
                case "+":
                case "-":
                    return 1;
                case "*":
                case "/":
                    return 2;
                case Interpreter.UnaryMinus:
                    return 3;
                default:
                    return 4;
            }
        }
    }
}
