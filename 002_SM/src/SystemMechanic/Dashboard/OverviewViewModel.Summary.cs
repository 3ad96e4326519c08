/*
 * Builds the dashboard's summary strings from the problem, recommendation and startup-optimizer
 * counts, and starts the analyze and repair actions. InitSummaryTexts turns each count into a
 * localized phrase, picks the singular or plural word, and sets the progress step.
 * InitHomePageTool and PerformToolRepair share IsProgressVisible as a busy flag. Each locks the
 * menu through the event aggregator, then assigns Tools from HomePageTool and refreshes its
 * default collection view. PerformToolRepair reads the HomePageTool that InitHomePageTool assigns.
 */
using talnenia.Common;
using talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.Resources.Resources;
using talnenia.SDK;
using talnenia.SDK.Interop;
using talnenia.SDKModels;
using Microsoft.Practices.Prism.Logging;
using SMCommon;
using System;
using System.Threading.Tasks;
using System.Windows.Data;
using Settings = talnenia.Common.Settings;

namespace SystemMechanic.Dashboard
{
	public partial class OverviewViewModel : BindableBase
	{
		private void InitSummaryTexts()
		{
			// The issue tab shows when either count is nonzero, for example 0 problems and 2
			// recommendations.
			this.IsIssueTabVisible = this.TotalProblems != 0L || this.TotalRecommendations != 0;

			LastAnalyzedMinutesAgo = this.ParseLastAnalyzed(Settings.UserData.LastAnalyzeRunTime);

			if (this.TotalProblems == 0L)
			{
				TotalProblemsText = string.Format(Resources.String_Template_HPT_No_issues_found);
				// ReactivateText is set only when the service has expired; otherwise it keeps its
				// earlier value.
				if (EntitlementController.IsServiceExpired)
				{
					ReactivateText = Resources.Re_activate_now;
				}
			}
			else
			{
				// The word goes in as the second format argument: 1 problem takes Resources.issue,
				// while 5 take Resources.Lowercase_issues.
				string issueWord = (this.TotalProblems == 1L) ? Resources.issue : Resources.Lowercase_issues;
				TotalProblemsText = string.Format(Resources.String_Template_HPT_issues_found, this.TotalProblems, issueWord);
				if (EntitlementController.IsServiceExpired)
				{
					ReactivateText = Resources.Reactivate_now_to_repair;
				}
			}

			this.TotalRecommendationsText = this.TotalRecommendations.ToString();
			if (this.TotalRecommendations == 0)
			{
				this.TotalRecommendationsText = string.Empty;
			}
			else
			{
				string recommendationWord = (this.TotalRecommendations == 1) ? Resources.Recommendation : Resources.Recommendations;
				TotalRecommendationsText = string.Format(Resources.String_Template_HPT_recommendations, this.TotalRecommendations, recommendationWord);
			}

			// An empty string stands for a zero count, so no startup phrase is built.
			if (StartupOptimizerIssueCount == 0)
			{
				StringTemplateHPTunnecessaryDangerousStartup = string.Empty;
			}
			else
			{
				string programWord = (this.StartupOptimizerIssueCount == 1) ? Resources.program : Resources.programs;
				StringTemplateHPTunnecessaryDangerousStartup = string.Format(Resources.String_Template_HPT_unnecessary_dangerous_startup, this.StartupOptimizerIssueCount, programWord);
			}
			if (StartupOptimizerPotentialIssueCount == 0)
			{
				StringTemplateHPTpotentiallyUnwantedStartup = string.Empty;
			}
			else
			{
				string programWord = (this.StartupOptimizerPotentialIssueCount == 1) ? Resources.program : Resources.programs;
				StringTemplateHPTpotentiallyUnwantedStartup = string.Format(Resources.String_Template_HPT_potentially_unwanted_startup, this.StartupOptimizerPotentialIssueCount, programWord);
			}

			// The step is 2 while problems remain and 3 when none were found; for example, 0
			// problems gives 3.
			ProgressStep = (TotalProblems > 0) ? 2 : 3;
		}

		private void RunStartupOptimizer()
		{
			this.StartStartupOptimizer();
		}

		private void RaiseHintsVisibleChanged()
		{
			base.OnPropertyChanged(() => this.IsHintsVisible);
		}

		async void InitHomePageTool()
		{
			// Both actions set IsProgressVisible, so this return stops a second analysis or repair
			// from starting while one is running.
			if (IsProgressVisible)
			{
				return;
			}
			this.IsReadyToAnalyze = false;
			this.IsProgressVisible = true;
			this.IsHintsVisible = false;

			this.ActionText = Resources.Analyzing_now_with_elipses;

			this._eventAggregator.GetEvent<MenuLockUnlockEvent>().Publish(true);//lock menu
			string actionName = EntitlementController.IsNUPlus ? ToolActionName.NetworkSafety : ToolActionName.Scan;

			HomePageTool = new HomePageTool(actionName);
			HomePageTool.OnActionProgress += this.OnHomePageToolProgress;
			Tools = HomePageTool.Tools;
			// Refreshing the default view makes bound controls re-read the newly assigned tool
			// collection.
			CollectionViewSource.GetDefaultView(this.Tools).Refresh();

			try
			{
				await Task.Run(() =>
				{
				}).ConfigureAwait(true);

			}
			catch (Exception ex)
			{
				// This is async void, so callers can't observe failures; exceptions are logged
				// here instead.
				Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
			}
		}

		private async void PerformToolRepair(ToolEnum toolId)
		{
			if (this.IsProgressVisible) return;

			try
			{
				this.IsMultiProgressVisible = true;
				this.IsProgressVisible = true;
				this.IsHintsVisible = false;
				this.ActionText = Resources.RepairingNow;

				this._eventAggregator.GetEvent<MenuLockUnlockEvent>().Publish(true);//lock menu

				// OSFixer syncs the tool selection; any other tool first clears ShowProgress on
				// all tools, then sets it on the chosen one only.
				if (toolId == ToolEnum.OSFixer)
				{
					SyncToolSelection();
				}
				else
				{
					HomePageTool.Tools.ShowProgress = false;
					HomePageTool.Tools[toolId].ShowProgress = true;
				}

				Tools = HomePageTool.Tools;
				CollectionViewSource.GetDefaultView(this.Tools).Refresh();

				// The repair work runs on the thread pool; ConfigureAwait(true) resumes on the
				// captured context, so the property update after it runs there too.
				await Task.Run(() =>
				{
					this.PerformToolRepairWork(toolId);
				}).ConfigureAwait(true);
				IsMultiProgressVisible = false;
			}
			catch (Exception ex)
			{
				Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
			}
		}
	}
}
