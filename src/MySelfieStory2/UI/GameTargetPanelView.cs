using System.Collections.Generic;
using RalmeNex.MySelfieStory2.BallsGame;
using TMPro;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// Level goals: one task badge per level task, or the target score when the level has no
	/// tasks.
	/// </summary>
	public class GameTargetPanelView : MonoBehaviour
	{
		public GameObject tasksView;
		public RectTransform tasksRoot;
		public TaskStateView taskViewPrefab;
		public TaskIconsConfig taskIconsConfig;
		public GameObject targetScoreView;
		public TextMeshProUGUI targetScoreLabel;

		private Dictionary<LevelTask, TaskStateView> taskViews = new Dictionary<LevelTask, TaskStateView>();

		/// <summary>
		/// Badges of a previous level are destroyed, so the panel can be set up for every game.
		/// </summary>
		public void SetupTasks(List<LevelTask> tasks)
		{
			foreach (var view in taskViews.Values)
			{
				Destroy(view.gameObject);
			}
			taskViews.Clear();

			foreach (var task in tasks)
			{
				TaskStateView view = Instantiate(taskViewPrefab, tasksRoot);
				view.gameObject.SetActive(true);
				view.Setup(taskIconsConfig.GetSpriteByTaskConfig(task.Config));
				view.UpdateValues(task.Count, task.TargetCount, task.IsCompleted);
				taskViews.Add(task, view);
			}
		}

		public void ShowTasks(bool show)
		{
			tasksView.SetActive(show);
		}

		public void ShowTargetScore(bool show)
		{
			targetScoreView.SetActive(show);
		}

		public void UpdateTargetScore(string targetScore)
		{
			targetScoreLabel.text = targetScore;
		}

		/// <summary>
		/// A task that was not set up has no badge and is ignored.
		/// </summary>
		public void UpdateTask(LevelTask task)
		{
			TaskStateView view;
			if (taskViews.TryGetValue(task, out view))
			{
				view.UpdateValues(task.Count, task.TargetCount, task.IsCompleted);
			}
		}
	}
}
