/*
 * Keeps a list of controllers of type T and returns one by its exact runtime type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using JALLELIX.Api;
using JALLELIX.Api.Request;
using JALLELIX.Api.Response;

namespace JALLELIX
{
    public class BattleController<T> : IJallelixController where T : IJallelixController
    {
        private List<T> battleControllers;

        public T this[System.Type _type]
        {
            get
            {
                // Matches the runtime type exactly, so a subclass of the requested type is not
                // found. The first match is returned, or default(T), which is null for reference
                // types, when none matches.
                List<T> controllers = battleControllers.Where((_con) => _type.Equals(_con.GetType())).ToList();
                if(0 < controllers.Count)
                    return controllers[0];
                return default(T);
            }
        }

        public BattleController(){
            battleControllers = new List<T>();
        }

        public void Terminate()
        {
            if(battleControllers != null)
                battleControllers.Clear();
            // After Terminate the list is null, so SetController and the indexer must not be
            // called again.
            battleControllers = null;
        }

        public void SetController(T _controller)
        {
            battleControllers.Add(_controller);
        }
    }
}
