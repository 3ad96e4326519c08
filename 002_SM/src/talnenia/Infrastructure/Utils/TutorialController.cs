using System;

namespace talnenia.Infrastructure.Utils
{
    /// <summary>The step-by-step tutorial shared by the Privacy Guardian screens.</summary>
    public class TutorialController
    {
        private static readonly TutorialController instance = new TutorialController();
        private int currentStep;

        public static TutorialController Instance
        {
            get { return instance; }
        }

        /// <summary>Raised with the new step and whether it moved back.</summary>
        public event Action<int, bool> StepChanged;

        public event Action HideTutorial;

        public event Action Finished;

        public bool IsStarted { get; private set; }

        public bool IsHiding { get; private set; }

        public int CurrentStep
        {
            get { return currentStep; }
            set
            {
                bool back = value < currentStep;
                currentStep = value;
                StepChanged?.Invoke(currentStep, back);
            }
        }

        public void Start()
        {
            IsStarted = true;
            IsHiding = false;
            CurrentStep = 1;
        }

        /// <summary>Hides the tutorial (HideTutorial is raised while IsHiding), then ends it.</summary>
        public void Close()
        {
            IsHiding = true;
            HideTutorial?.Invoke();
            IsStarted = false;
            IsHiding = false;
            Finished?.Invoke();
        }
    }
}
