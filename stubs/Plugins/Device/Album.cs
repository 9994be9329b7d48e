// Stand-in for the phone's native photo album: it finishes with the photo the player picks, or is cancelled.
namespace Device
{
	public static class Album
	{
		static bool open, picked, cancelled;

		public static string ImagePath = string.Empty;

		public static void Show()
		{
			open = true;
			picked = cancelled = false;
			ImagePath = string.Empty;
		}

		/// <summary>Stand-in only: the player picks this photo.</summary>
		public static void Pick(string path)
		{
			if (open) {
				ImagePath = path;
				picked = true;
			}
		}

		/// <summary>Stand-in only: the player closes the album.</summary>
		public static void Cancel() { cancelled = open; }

		public static bool IsFinish() { return picked; }
		public static bool IsCancel() { return cancelled; }
		public static void CleanUp() { open = false; }
	}
}
