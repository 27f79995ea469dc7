/*
 * Requests one change to the Episode scene on the first Update; the flag stops later frames
 * repeating it.
 */
using JALLELIX;
using UnityEngine;

namespace JALLELIX
{
    public class EpisodeTest : SceneBehaviour
    {

        private bool isEnd = false;

        protected override void Update()
        {
            base.Update();

            if (!isEnd) 
            {
                ChangeScene("Episode", true);
                isEnd = true;
            }
        }
    }
}
