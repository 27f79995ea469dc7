/*
 * Scenario commands and tasks for labels, jumps and scenario variables. Labels are registered at
 * Initialize. Goto, get, set and add queue tasks at Execute. A branch block pushes a
 * CommandLineBranch that turns each range line into a BranchValue task. At the end of the block
 * the value is loaded and every BranchValue is queued. When run, each one compares the loaded
 * value with its range and queues a jump on a match.
 */
using UnityEngine;
using System.Collections;

namespace JALLELIX
{
	public class ParseLabel : ParseBase
	{
		public ParseLabel()
		{
		}

		public override void Initialize(string[] _args, ScenarioContext _context)
		{
			base.Initialize(_args, _context);

			if (Args.Length > 1)
			{
				// Done at Initialize so labels are known before any command executes.
				Context.SetLabel(Args[1]);
			}
		}
	}

	public class ParseGoto : ParseBase
	{
		public ParseGoto()
		{
		}

		public override void Execute()
		{
			if (Args.Length > 1)
			{
				Context.AddTask(new GotoLable(Context, Args[1]));
			}
		}
	}

	public class ParseGetValue : ParseBase
	{
		public ParseGetValue()
		{
		}

		public override void Execute()
		{
			if (Args.Length > 1)
			{
				Context.AddTask(new GetScriptValue(Context, Args[1]));
			}
		}
	}

	public class ParseSetValue : ParseBase
	{
		public ParseSetValue()
		{
		}

		public override void Execute()
		{
			if (Args.Length > 2)
			{
				Context.AddTask(new SetScriptValue(Context, Args[1], Args[2]));
			}
		}
	}

	public class ParseAddValue : ParseBase
	{
		public ParseAddValue()
		{
		}

		public override void Execute()
		{
			if (Args.Length > 2)
			{
				// Argument 1 is the amount and argument 2 the key. Note the constructor takes the
				// value before the key. Convert.ToInt32 throws on non-numeric text.
				Context.AddTask(new AddScriptValue(Context, System.Convert.ToInt32(Args[1]), Args[2]));
			}
		}
	}

	public class ParseBranchStart : ParseBase
	{
		public ParseBranchStart()
		{
		}

		public override void Initialize(string[] _args, ScenarioContext _context)
		{
			base.Initialize(_args, _context);

			if (Args.Length > 1)
			{
				// Without a value name nothing is pushed.
				Context.PushCommandLine(new CommandLineBranch(Context, Args[1]));
			}
		}
	}

	public class ParseBranchEnd : ParseBase
	{
		private System.Collections.Generic.List<BranchValue> branchList;
		private string checkValueName;

		public ParseBranchEnd()
		{
		}

		public override void Initialize(string[] _args, ScenarioContext _context)
		{
			base.Initialize(_args, _context);

			var cmd = (Context.PeekCommandLine() as CommandLineBranch);
			if (cmd != null)
			{
				branchList = cmd.BranchList;
				checkValueName = cmd.CheckValueName;
			}

			// Pops whatever is on top, even if it is not a CommandLineBranch; in that case
			// branchList and checkValueName stay unset.
			Context.PopCommandLine();
		}

		public override void Execute()
		{
			if(checkValueName!=null)
			{
				// Loads the variable so each BranchValue can read it from context.ValueData when
				// it runs.
				Context.LoadScenarioValue(checkValueName);
			}

			// Every range is queued, so several matching ranges each queue their own jump.
			foreach(var branch in branchList)
			{
				Context.AddTask(branch);
			}
		}
	}


	public class CommandLineBranch : CommandLineBase
	{
		ScenarioContext context;
		System.Collections.Generic.List<BranchValue> branchList;

		string checkValueName = string.Empty;
		public CommandLineBranch(ScenarioContext _context, string _name)
		{
			context = _context;
			checkValueName = _name;
			branchList = new System.Collections.Generic.List<BranchValue>();
		}
		
		public string CheckValueName
		{
			get
			{
				return checkValueName;
			}
		}
		public System.Collections.Generic.List<BranchValue> BranchList
		{
			get
			{
				return branchList;
			}
		}

		/// <summary>
		/// Accepts lines of the form "min～max@&lt;first token&gt; &lt;label&gt;". The bounds are
		/// split on the full-width tilde, and the second whitespace token after '@' is the label.
		/// Lines without '@', without the tilde, or with fewer than two tokens are ignored.
		/// </summary>
		public override void AddMessage(string _mes)
		{
			if(_mes.Length<=0)
			{
				return;
			}
			string[] args = _mes.Split('@');
			if(args.Length>1)
			{
				string[] bounds = args[0].Split('～');
				string[] targetArgs = ParseUtility.ParseArgs(args[1]);
				if(bounds.Length>1 && targetArgs.Length>1)
				{
					int min = 0;
					// A missing or non-numeric bound becomes open-ended. For example, "～5@x L"
					// gives min int.MinValue, max 5 and label "L".
					if(int.TryParse(bounds[0], out min)== false)
					{
						min =int.MinValue;
					}
					
					int max = 0;
					if(int.TryParse(bounds[1], out max)== false)
					{
						max =int.MaxValue;
					}

					branchList.Add(new BranchValue(context, targetArgs[1], min, max));
				}
			}
		}
	}
	
	
	public class GotoLable : TaskBase
	{
		string label;
		
		
		public GotoLable(ScenarioContext _context, string _label)
			: base(_context)
		{
			label = _label;
		}
		
		public override IEnumerator Run()
		{
			// Only an index above 0 causes a seek; 0 or a negative result leaves the position
			// unchanged.
			int index = context.GetCommandIndex(label);
			if (index > 0)
			{
				context.SeekCommand(index);
			}

            yield return -1;
		}
	}

	public class GotoLableFromIndex : TaskBase
	{
		int index;
		
		
		public GotoLableFromIndex(ScenarioContext _context, int _index)
			: base(_context)
		{
			index = _index;
		}
		
		/// <summary>
		/// Seeks to a stored command index instead of looking up a label, with the same rule that
		/// only an index above 0 moves.
		/// </summary>
		public override IEnumerator Run()
		{

			if (index > 0)
			{
				context.SeekCommand(index);
			}

            yield return -1;
		}
	}
	
	public class GetScriptValue : TaskBase
	{
		string key;
		
		public GetScriptValue(ScenarioContext _context, string _key)
			: base(_context)
		{
			key = _key;
		}
		
		public override IEnumerator Run()
		{
			context.LoadScenarioValue(key);

            yield return -1;
		}
	}

	public class SetScriptValue : TaskBase
	{
		string key;
		string value;
		
		public SetScriptValue(ScenarioContext _context, string _key, string _value)
			: base(_context)
		{
			key = _key;
			value = _value;
		}
		
		public override IEnumerator Run()
		{
			context.ApplyScenarioValue(key, value);

            yield return -1;
		}
	}
	
	public class AddScriptValue : TaskBase
	{
		string key;
		int value;
		
		public AddScriptValue(ScenarioContext _context, int _value, string _key)
			: base(_context)
		{
			key = _key;
			value = _value;
		}
		
		public override IEnumerator Run()
		{
			context.AddScenarioValue(key, value);

            yield return -1;
		}
	}
	
	public class BranchValue : TaskBase
	{
		string label;
		int min;
		int max;
		
		public BranchValue(ScenarioContext _context , string _label, int _min, int _max)
			: base(_context)
		{
			label = _label;
			min = _min;
			max = _max;
		}
		
		public override IEnumerator Run()
		{
			int value = 0;
			// Non-numeric ValueData counts as 0.
			if(int.TryParse(context.ValueData, out value)==false)
			{
				value = 0;
			}
			
			// Both bounds are inclusive; with min 3 and max 5, the values 3, 4 and 5 match.
			if(min <= value && value <= max)
			{
				context.AddTask(new GotoLable(context, label));
			}

            yield return -1;
		}
	}
}
