/*
 * Keeps one shared stack of cleanup handlers and runs them when the application domain unloads or
 * the process exits. The static constructor creates the lock and then the single instance. That
 * instance's constructor hooks SingletonDomainUnload to both events. AddHandler and the unload
 * method take the same lock, so a handler cannot be pushed while the stack is being run.
 */
#region

using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

#endregion

namespace CrtImplementationDetails
{
	internal class ModuleUninitializer : Stack
	{
		#region Fields

		internal static ModuleUninitializer _ModuleUninitializer;
		private static object @lock;

		#endregion

		[SecurityCritical]
		static ModuleUninitializer()
		{
			@lock = new object();
			_ModuleUninitializer = new ModuleUninitializer();
		}

		[SecuritySafeCritical]
		private ModuleUninitializer()
		{
			EventHandler eventHandler = SingletonDomainUnload;

			AppDomain.CurrentDomain.DomainUnload += eventHandler;
			AppDomain.CurrentDomain.ProcessExit += eventHandler;
		}

		[SecuritySafeCritical]
		internal void AddHandler(EventHandler handler)
		{
			var lockToken = false;

			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(@lock, ref lockToken);
				// Preparing the delegate as it is registered readies it ahead of time, so it can
				// run inside the constrained region at unload.
				RuntimeHelpers.PrepareDelegate(handler);
				Push(handler);
			}
			finally
			{
				if (lockToken)
				{
					Monitor.Exit(@lock);
				}
			}
		}


		[SecurityCritical]
		[PrePrepareMethod]
		private void SingletonDomainUnload(object source, EventArgs arguments)
		{
			var lockToken = false;

			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(@lock, ref lockToken);
				// A Stack enumerates from the top, so handlers run in reverse order of their
				// AddHandler calls.
				foreach (EventHandler eventHandler in this)
				{
					eventHandler(source, arguments);
				}
			}
			finally
			{
				if (lockToken)
				{
					Monitor.Exit(@lock);
				}
			}
		}
	}
}
