/*
 * Runs a two-player tapping contest on one screen. Start hides the button, resets the scores and
 * counts down 3, 2, 1 on a one-second timer. At zero, a 7.5-second game timer starts and
 * mBIsGaming lets touch handling count taps: touches in the upper band score for player 1 and
 * touches in the lower part for player 2. When the game timer fires, scoring stops, the higher
 * score's box (both boxes on a tie) shows a smiley, and the start controls reappear.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Input;
using System.Windows.Threading;

namespace justtest
{
    public partial class MainPage : PhoneApplicationPage
    {
        int mNP2Score;
        int mNP1Score;
        DispatcherTimer mTimer;
        DispatcherTimer mTimerGaming;
        /// <summary>
        /// Gates Touch_FrameReported; it is true only between the countdown reaching zero and the
        /// game timer's tick.
        /// </summary>
        Boolean mBIsGaming;
        DispatcherTimer mTimerBackCnt;
        int mNBackCnt; 
        // Constructor
        public MainPage()
        {
            InitializeComponent();

            // Touch.FrameReported is application-wide, so this handler sees touches anywhere on
            // the screen, not only on this page's elements.
            Touch.FrameReported += new TouchFrameEventHandler(Touch_FrameReported);

            clearDatas();
        }

        void Touch_FrameReported(object sender, TouchFrameEventArgs e)
        {
            if (mBIsGaming == false)
            {
                return;
            }

            // Passing null gives positions relative to the application root, so the thresholds
            // below are in root coordinates.
            TouchPointCollection collection = e.GetTouchPoints(null);
            foreach (TouchPoint tp in collection)
            {
                if (tp.Action == TouchAction.Down)
                {
                    // Only touch-down actions count, and each point in a frame scores separately.
                    // A Y above 100 and below 500 goes to player 1, and Y of 500 or more goes to
                    // player 2. For example, Y=50 is ignored, Y=300 scores for player 1 and Y=700
                    // for player 2.
                    if (tp.Position.Y < 500)
                    { //up

                        if (tp.Position.Y > 100)
                        {
                            txtP1Score.Text = "" + ++mNP1Score;
                        }
                    }
                    else
                    {//down
                        txtP2Score.Text = "" + ++mNP2Score;
                    }
                }
            }
        }

        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            btnStart.Visibility = System.Windows.Visibility.Collapsed;

            clearDatas();

            startBackCnt();
        }


        void clearDatas()
        {
            txtP1Score.Text = "";
            txtP2Score.Text = "";

            mNP1Score = 0;
            mNP2Score = 0;
        }

        void setScoreStart()
        {
            txtP1Score.Text = "0";
            txtP2Score.Text = "0";
        }

        void startGame()
        {
            panelStart.Visibility = System.Windows.Visibility.Collapsed;

            if (mTimerGaming == null)
            {
                mTimerGaming = new DispatcherTimer();
                mTimerGaming.Tick += new EventHandler(mTimerGaming_Tick);
            }

            // The interval is set every time because the timer object is recreated for each game.
            mTimerGaming.Interval = TimeSpan.FromMilliseconds(7500);
            mTimerGaming.Start();

            mBIsGaming = true;
        }

        void mTimerGaming_Tick(object sender, EventArgs e)
        {
            mTimerGaming.Stop();
            // Discarding the timer makes the next startGame build a new one with a fresh Tick
            // subscription.
            mTimerGaming = null;

            mBIsGaming = false;
            gameEnd();
        }

        void gameEnd()
        {
            // The smiley replaces the winner's number, leaving the other player's score visible.
            if (mNP1Score > mNP2Score)
            {
                txtP1Score.Text = "^_^";
            }
            else if (mNP1Score < mNP2Score)
            {
                txtP2Score.Text = "^_^";
            }
            else
            {
                txtP1Score.Text = "^_^";
                txtP2Score.Text = "^_^";
            }

            panelStart.Visibility = System.Windows.Visibility.Visible;
            btnStart.Visibility = System.Windows.Visibility.Visible;
        }

        void startBackCnt()
        {
            // Shows 3, then the ticks show 2, 1 and 0. At 0 the game starts, about three seconds
            // after Start is pressed.
            mNBackCnt = 3;

            if (mTimerBackCnt == null)
            {
                mTimerBackCnt = new DispatcherTimer();
                mTimerBackCnt.Tick += new EventHandler(mTimerBackCnt_Tick);
            }

            mTimerBackCnt.Interval = TimeSpan.FromMilliseconds(1000);
            mTimerBackCnt.Start();

            txtP1Score.Text = "" + mNBackCnt;
            txtP2Score.Text = "" + mNBackCnt;
        }

        void mTimerBackCnt_Tick(object sender, EventArgs e)
        {
            mNBackCnt--;

            txtP1Score.Text = "" + mNBackCnt;
            txtP2Score.Text = "" + mNBackCnt;

            if (mNBackCnt == 0)
            {
                startGame();
                // Stopped right after the game starts, and nulled so the next Start creates a new
                // countdown timer.
                mTimerBackCnt.Stop();
                mTimerBackCnt = null;
            }
        }
    }
}
