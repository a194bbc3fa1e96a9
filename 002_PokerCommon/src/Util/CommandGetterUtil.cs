/*
 * Uses reflection to find each type in this class's assembly that implements the requested
 * interface and whose namespace contains the given text, and creates one instance of each through
 * its parameterless constructor. The two methods differ only in the interface they look for. The
 * results come in the order GetTypes returns them, and a matching type without a usable
 * parameterless constructor makes CreateInstance throw.
 */
using System;
using System.Collections.Generic;
using PokerCommon.MsgIntercept.Interface;
using System.Reflection;

namespace PokerCommon.Util
{
    public class CommandGetterUtil
    {
        public static List<IGameLogicCommand> GetCommand(String strClassNameSpace)
        {
            List<IGameLogicCommand> lisResult = new List<IGameLogicCommand>(); 
            Type curType = typeof(CommandGetterUtil);  
            foreach (Type type in curType.Assembly.GetTypes())
            {
                if (type.Namespace==null)
                {
                    continue;
                }
                if (type.GetInterface(typeof(IGameLogicCommand).FullName) == null)
                {
                    continue;
                }
                // This is a substring test, not an equality test: "Game.Logic" matches both
                // "Game.Logic.Cmd" and "My.Game.Logic".
                if (!type.Namespace.Contains(strClassNameSpace))
                {
                    continue;
                }
                lisResult.Add((IGameLogicCommand)(Activator.CreateInstance(type)));
            }
            return lisResult;
        }

        public static List<IGameLogicMediator> GetMediator(String strClassNameSpace)
        {
            List<IGameLogicMediator> lisResult = new List<IGameLogicMediator>();
            Type curType = typeof(CommandGetterUtil);
            foreach (Type type in curType.Assembly.GetTypes())
            {
                if (type.Namespace == null)
                {
                    continue;
                }
                if (type.GetInterface(typeof(IGameLogicMediator).FullName) == null)
                {
                    continue;
                }
                if (!type.Namespace.Contains(strClassNameSpace))
                {
                    continue;
                }
                lisResult.Add((IGameLogicMediator)(Activator.CreateInstance(type)));
            }
            return lisResult;
        }
    }
}
