/*
 * Scenario commands that show and hide an emotion icon movie on scene object 7000, plus the two
 * tasks that drive its CriManaPlayer. The start command reads a movie path for the named icon and
 * queues activation and playback. The end command stops and hides the object at once and also
 * queues the same steps as tasks. The tasks only touch the player; they do not wait for the movie
 * to finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace JALLELIX
{
	public class ParseEmotionIconStart : ParseBase
	{
		private static Dictionary<string, int> _imgIdChk;
		public ParseEmotionIconStart()
		{
		}

		public override void Execute()
		{
            // Object id 7000 is shared by the start and end commands, so both act on the same
            // player.
            var target = Context.ObjectTable.GetValue(7000);
		    var icon = Args[1];
			var path = string.Empty;
		    // "Heart" is the only case; any other icon name leaves the path empty.
		    switch(icon)
		    {
		        case "Heart":
		            // The path is the one already set on the player, so the play task sets it back
		            // to the same value before playing.
		            path = target.GetComponent<CriManaPlayer>().moviePath;
		            break;
		    }

            Context.AddTask(new SetActive(Context, target, true));
            Context.AddTask(new CriManaPlay(Context, path, target));
		}
	}

	public class EmotionIconEnd : ParseBase
	{
		public EmotionIconEnd()
		{
		}

		/// <summary>
		/// Stops and hides the object immediately, then queues the same two actions so they also
		/// take effect in task order.
		/// </summary>
		public override void Execute()
		{
		    var target = Context.ObjectTable.GetValue(7000);
            var player = target.GetComponent<CriManaPlayer>();
            player.Stop();
            target.SetActive(false);

            Context.AddTask(new SetActive(Context, target, false));
            Context.AddTask(new CriManaStop(Context, target));
		}
	}


    public class CriManaPlay : TaskBase
    {
        private string path;
        private GameObject gameObject;

        public CriManaPlay(ScenarioContext _context, string path, GameObject gameObject)
            : base(_context)
        {
            this.path = path;
            this.gameObject = gameObject;
        }

        /// <summary>
        /// Sets the path, prepares and plays in one step, then yields -1 without waiting for
        /// playback to end.
        /// </summary>
        public override IEnumerator Run()
        {
            var player = gameObject.GetComponent<CriManaPlayer>();
            player.moviePath = path;
            player.Prepare();
            player.Play();
            yield return -1;
        }
    }

    public class CriManaStop : TaskBase
    {
        private GameObject gameObject;

        public CriManaStop(ScenarioContext _context, GameObject gameObject)
            : base(_context)
        {
            this.gameObject = gameObject;
        }

        public override IEnumerator Run()
        {
            var player = gameObject.GetComponent<CriManaPlayer>();
            player.Stop();
            yield return -1;
        }
    }
}
