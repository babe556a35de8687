using System;
using System.Diagnostics;
using System.IO;

namespace COIClient {
	/// <summary>
	/// Hg-Process representation
	/// </summary>
	public class Executor: Process {
        public delegate void OutputLineReadDelegate(string line);
		private OutputLineReadDelegate output_line_read_;
		/// <summary>
		/// Initialize a new executor instance
		/// </summary>
		/// <param name="command">Command to execute</param>
		/// <param name="repo">The repo for the relative paths to be relative to</param>
		/// <param name="form">Handle of the form for properly setting modality of dialog windows</param>
                public Executor(string command, string repo, IntPtr form)
                    : this(command, repo, form, "hg", false)
                {
                }

                /// <summary>
                /// The shorter constructor runs hg this way with isCommandLine false.
                /// </summary>
                public Executor(string command, string repo, IntPtr form, string program, bool isCommandLine) {
			StartInfo.FileName = program;
			StartInfo.Arguments = command;
                        // Command-line mode shows a console window and leaves the standard streams
                        // unredirected.
                        StartInfo.CreateNoWindow = !isCommandLine;
			StartInfo.ErrorDialog = true;
			StartInfo.ErrorDialogParentHandle = form;
			// A relative repo path is resolved against the current directory at construction time.
			StartInfo.WorkingDirectory = Path.GetFullPath(repo);
                        StartInfo.RedirectStandardError = !isCommandLine;
                        StartInfo.RedirectStandardInput = !isCommandLine;
                        StartInfo.RedirectStandardOutput = !isCommandLine;
			// Must be false for stream redirection and CreateNoWindow to take effect.
			StartInfo.UseShellExecute = false;
		}
		/// <summary>
		/// This event is raised for each line of output of the process
		/// </summary>
		public event OutputLineReadDelegate OutputLineRead {
			add { output_line_read_ += value; }
			remove { output_line_read_ -= value; }
		}
		/// <summary>
		/// Call this method to reraise the OutputLineRead event
		/// </summary>
		/// <param name="line">The line to be re-reported along with the event</param>
		public void OnOutputLineRead(string line) {
			if(output_line_read_ != null)
				output_line_read_(line);
		}
		/// <summary>
		/// Executes the command
		/// </summary>
		/// <returns>Exit code of the process</returns>
		public int Execute() {
			Start();
			// Redirected output is read line by line before WaitForExit, handed on to a listener
			// if one exists, so a full pipe never blocks the process.
			if(StartInfo.RedirectStandardError)
				BeginErrorReadLine();
			if(StartInfo.RedirectStandardOutput) {
				while(!StandardOutput.EndOfStream)
					OnOutputLineRead(StandardOutput.ReadLine());
			}
			WaitForExit();
			return ExitCode;
		}
	}
}
