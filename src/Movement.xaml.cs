/*
 * Shows desk status for three floors as tiles and fills those tiles from a web service. The page
 * is built in code, with one panel per floor and five status labels per panel, and the constructor
 * then calls Checkvalue for the 4th floor. Checkvalue shows one panel, sets its labels to Loading,
 * records the floor in _floorbtn and starts five GetCabinNumbers calls without waiting for them.
 * Each call fetches one position, decodes the reply into CabinDetails and writes either a status
 * word or the raw reply into the matching label. The floor buttons in the header call Checkvalue
 * again to switch panels or to reload.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace eOffice
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Movement : ContentPage
    {
        /// <summary>
        /// Status labels of the 4th-floor tiles, one per position. Each label is also a child of
        /// its tile, so setting its Text or BackgroundColor changes what the tile shows. Positions
        /// 1 to 5 map to Left1, Left2, Middle, Right1 and Right2, in that order.
        /// </summary>
        private Label FourthMovementLeft1, FourthMovementLeft2, FourthMovementMiddle, FourthMovementRight1, FourthMovementRight2;
        /// <summary>
        /// Status labels of the 6th-floor tiles; positions 6 to 10 map to Left1 through Right2.
        /// </summary>
        private Label SixthMovementLeft1, SixthMovementLeft2, SixthMovementMiddle, SixthMovementRight1, SixthMovementRight2;
        /// <summary>
        /// Status labels of the 9th-floor tiles; positions 11 to 15 map to Left1 through Right2.
        /// </summary>
        private Label NinethMovementLeft1, NinethMovementLeft2, NinethMovementMiddle, NinethMovementRight1, NinethMovementRight2;
        /// <summary>
        /// One panel per floor; each Checkvalue branch makes one of them visible and hides the
        /// other two.
        /// </summary>
        private StackLayout FourthFloorMovementLayouts, SixthFloorMovementLayouts, NinthFloorMovementLayouts;
        /// <summary>
        /// Floor last chosen by Checkvalue, which sets it to 4, 6 or 9. It is 0 only before the
        /// constructor's first Checkvalue call, and GetCabinNumbers copies it when a request
        /// starts.
        /// </summary>
        private int _floorbtn;
        /// <summary>
        /// Shared by all requests: each successful reply overwrites _cabin, _link and _twitterUser,
        /// so these fields hold whatever reply was decoded last.
        /// </summary>
        private CabinDetails _cabin;
        private string _link;
        private string _twitterUser;
        // One client for every tile request, so each request does not open connections of its own.
        private static readonly HttpClient _httpClient = new HttpClient();

        public Movement()
        {
            // This must run before Checkvalue, which writes to the labels and panels created here;
            // those fields are null until then.
            InitializeComponent();
            // Starts on the 4th floor, which is also the panel that InitializeComponent leaves
            // visible.
            Checkvalue("4");
        }

        /// <summary>
        /// Builds the page in code: a header row of three floor buttons, then the three floor
        /// panels, then CommonFooter, all inside a ScrollView so the page can scroll when it is
        /// taller than the screen. Each panel has three rows holding two, one and two tiles. The
        /// title is set only on iOS; on other platforms it is null.
        /// </summary>
        private void InitializeComponent()
        {
            Title = Device.RuntimePlatform == Device.iOS ? "Movement" : null;

            var floorButtons = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 1,
                HeightRequest = 50,
                Children =
                {
                    CreateFloorButton("4th", Fourth_Movement_Btn_Clicked),
                    CreateFloorButton("6th", Sixth_Movement_Btn_Clicked),
                    CreateFloorButton("9th", Nineth_Movement_Btn_Clicked)
                }
            };

            var header = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Padding = new Thickness(0),
                        HeightRequest = 50,
                        Children = { floorButtons }
                    }
                }
            };

            FourthMovementLeft1 = CreateTileLabel("Loading");
            FourthMovementLeft2 = CreateTileLabel("Loading");
            FourthMovementMiddle = CreateTileLabel("Loading");
            FourthMovementRight1 = CreateTileLabel("Loading");
            FourthMovementRight2 = CreateTileLabel("Loading");

            FourthFloorMovementLayouts = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true,
                Children =
                {
                    CreateRow(CreateTile("4th Floor Left-1", FourthMovementLeft1), CreateTile("4th Floor Left-2", FourthMovementLeft2)),
                    CreateRow(CreateTile("4th Floor Middle", FourthMovementMiddle)),
                    CreateRow(CreateTile("4th Floor Right-1", FourthMovementRight1), CreateTile("4th Floor Right-2", FourthMovementRight2))
                }
            };

            SixthMovementLeft1 = CreateTileLabel("Loading");
            SixthMovementLeft2 = CreateTileLabel("Loading");
            SixthMovementMiddle = CreateTileLabel("Loading");
            SixthMovementRight1 = CreateTileLabel("Loading");
            SixthMovementRight2 = CreateTileLabel("Loading");

            SixthFloorMovementLayouts = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false,
                Children =
                {
                    CreateRow(CreateTile("6th Floor Left-1", SixthMovementLeft1), CreateTile("6th Floor Left-2", SixthMovementLeft2)),
                    CreateRow(CreateTile("6th Floor Middle", SixthMovementMiddle)),
                    CreateRow(CreateTile("6th Floor Right-1", SixthMovementRight1), CreateTile("6th Floor Right-2", SixthMovementRight2))
                }
            };

            NinethMovementLeft1 = CreateTileLabel("Loading");
            NinethMovementLeft2 = CreateTileLabel("Loading");
            NinethMovementMiddle = CreateTileLabel("Loading");
            NinethMovementRight1 = CreateTileLabel("Loading");
            NinethMovementRight2 = CreateTileLabel("Loading");

            NinthFloorMovementLayouts = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false,
                Children =
                {
                    CreateRow(CreateTile("9th Floor Left-1", NinethMovementLeft1), CreateTile("9th Floor Left-2", NinethMovementLeft2)),
                    CreateRow(CreateTile("9th Floor Middle", NinethMovementMiddle)),
                    CreateRow(CreateTile("9th Floor Right-1", NinethMovementRight1), CreateTile("9th Floor Right-2", NinethMovementRight2))
                }
            };

            var pageLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 15,
                Padding = new Thickness(5),
                Children =
                {
                    header,
                    FourthFloorMovementLayouts,
                    SixthFloorMovementLayouts,
                    NinthFloorMovementLayouts,
                    new CommonFooter()
                }
            };

            Content = new ScrollView { Content = pageLayout };
        }

        /// <summary>
        /// Makes one header button and attaches the handler that selects its floor.
        /// </summary>
        private Button CreateFloorButton(string text, EventHandler clicked)
        {
            // FillAndExpand lets the three buttons share the header width.
            var button = new Button
            {
                Text = text,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.White,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = Color.FromHex("#0288D1")
            };
            button.Clicked += clicked;
            return button;
        }

        /// <summary>
        /// Shared label style, used both for tile captions and for the status labels that
        /// GetCabinNumbers rewrites.
        /// </summary>
        private static Label CreateTileLabel(string text)
        {
            return new Label
            {
                Text = text,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontAttributes = FontAttributes.Bold
            };
        }

        /// <summary>
        /// Stacks a new caption label above the given status label in a tile 60 units high.
        /// </summary>
        private static StackLayout CreateTile(string caption, Label status)
        {
            // The background and the 5-unit padding apply to the whole tile, around both the
            // caption and the status label.
            return new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 60,
                Padding = new Thickness(5),
                BackgroundColor = Color.FromHex("#4DACDE"),
                Children = { CreateTileLabel(caption), status }
            };
        }

        /// <summary>
        /// Lays the given tiles side by side in argument order, so CreateRow(a, b) puts a on the
        /// left.
        /// </summary>
        private static StackLayout CreateRow(params View[] tiles)
        {
            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0)
            };
            // An empty tiles array yields an empty row.
            foreach (var tile in tiles)
            {
                row.Children.Add(tile);
            }
            return row;
        }

        /// <summary>
        /// Any value other than "4" or "6" selects the 9th floor. _floorbtn is set before the
        /// requests start because each request reads it to pick the tiles its response updates.
        /// </summary>
        public void Checkvalue(string floor)
        {
            // The comparison is on the exact string, so "04" or " 4" falls through to the
            // 9th-floor branch.
            if (floor == "4")
            {
                _floorbtn = 4;
                // Texts are reset before the requests start so each tile shows Loading until its
                // reply arrives. Only Text is reset; a label's background stays as the last reply
                // left it.
                FourthFloorMovementLayouts.IsVisible = true;
                FourthMovementLeft1.Text = "Loading";
                FourthMovementLeft2.Text = "Loading";
                FourthMovementMiddle.Text = "Loading";
                FourthMovementRight1.Text = "Loading";
                FourthMovementRight2.Text = "Loading";
                SixthFloorMovementLayouts.IsVisible = false;
                NinthFloorMovementLayouts.IsVisible = false;
                // Five requests start at once, one per position, and their replies may be applied
                // in any order. The floor string goes into the URL exactly as passed.
                GetCabinNumbers(floor, 1);
                GetCabinNumbers(floor, 2);
                GetCabinNumbers(floor, 3);
                GetCabinNumbers(floor, 4);
                GetCabinNumbers(floor, 5);

            }
            else if (floor == "6")
            {
                _floorbtn = 6;
                SixthFloorMovementLayouts.IsVisible = true;
                SixthMovementLeft1.Text = "Loading";
                SixthMovementLeft2.Text = "Loading";
                SixthMovementMiddle.Text = "Loading";
                SixthMovementRight1.Text = "Loading";
                SixthMovementRight2.Text = "Loading";
                FourthFloorMovementLayouts.IsVisible = false;
                NinthFloorMovementLayouts.IsVisible = false;
                // The 6th floor uses positions 6 to 10.
                GetCabinNumbers(floor, 6);
                GetCabinNumbers(floor, 7);
                GetCabinNumbers(floor, 8);
                GetCabinNumbers(floor, 9);
                GetCabinNumbers(floor, 10);
            }
            else
            {
                _floorbtn = 9;
                NinthFloorMovementLayouts.IsVisible = true;
                NinethMovementLeft1.Text = "Loading";
                NinethMovementLeft2.Text = "Loading";
                NinethMovementMiddle.Text = "Loading";
                NinethMovementRight1.Text = "Loading";
                NinethMovementRight2.Text = "Loading";
                SixthFloorMovementLayouts.IsVisible = false;
                FourthFloorMovementLayouts.IsVisible = false;
                // The 9th floor uses positions 11 to 15. The floor string is passed on unchanged,
                // so Checkvalue("x") requests floor=x at these positions.
                GetCabinNumbers(floor, 11);
                GetCabinNumbers(floor, 12);
                GetCabinNumbers(floor, 13);
                GetCabinNumbers(floor, 14);
                GetCabinNumbers(floor, 15);
            }
        }

        /// <summary>
        /// async void, so callers do not wait for it. A response is applied to the floor that
        /// _floorbtn named when it was requested, even if another floor has been chosen since.
        /// If the request fails or the status code is not a success, nothing is updated and the
        /// tile keeps its current text.
        /// </summary>
        public async void GetCabinNumbers(string floor, int positionId)
        {
            // This local copy is what ties the reply to its floor; reading _floorbtn after the
            // await would pick up a floor chosen later.
            int floorbtn = _floorbtn;
            // Example: with floor "6" and positionId 7, App.URL is followed by
            // /GetDesk?floor=6&positionid=7. The values are concatenated without escaping.
            string url = App.URL + "/GetDesk?floor=" + floor + "&positionid=" + positionId;
            HttpResponseMessage response;
            try
            {
                response = await _httpClient.GetAsync(url);
            }
            catch (Exception)
            {
                // Offline, unreachable or timed out: as async void, a throw here would end the app.
                return;
            }
            // Only 2xx status codes pass IsSuccessStatusCode; for any other code the body is never
            // read.
            if (response.IsSuccessStatusCode)
            {
                // The whole body is read as text. response.Content itself is left as it is, and
                // the fallback branches read it again.
                string content = await response.Content.ReadAsStringAsync();
                // The body is JSON wrapped in a JSON string. Trimming all leading and trailing
                // double quotes and then removing every backslash turns a body of
                // "{\"link\":\"bold\"}" into {"link":"bold"}, which DeserializeObject can read. A
                // backslash that belongs inside a value is removed as well.
                content = content.Trim('"');
                content = content.Replace(@"\", string.Empty);
                // The decoded link and twitter_user values decide the tile text below.
                _cabin = JsonConvert.DeserializeObject<CabinDetails>(content);

                // These are compared below with ordinary string equality; a null link or
                // twitter_user matches none of the literals and falls through to the raw-reply
                // branch.
                _link = _cabin.link;
                _twitterUser = _cabin.twitter_user;

                // If floorbtn is 4, 6 or 9 but positionId is outside that floor's range, the
                // default case updates the floor's Right-2 tile.
                if (floorbtn == 4)
                {
                    // Branch order matters. Link "plusaz4feature" gives Booking even when
                    // twitter_user is one of the Remote names. Next, link "bold" or one of three
                    // listed twitter_user values gives Remote. Next, link "nothing" together with
                    // the exact twitter_user literal gives Available. Anything else shows the raw
                    // reply. Every branch marks the label red, so only the text tells the outcomes
                    // apart.
                    if (_link == "plusaz4feature")
                    {
                        // Example: positionId 3 sets FourthMovementMiddle to Booking.
                        switch (positionId)
                        {
                            case 1:
                                FourthMovementLeft1.Text = "Booking";
                                FourthMovementLeft1.BackgroundColor = Color.Red;
                                break;
                            case 2:
                                FourthMovementLeft2.Text = "Booking";
                                FourthMovementLeft2.BackgroundColor = Color.Red;
                                break;
                            case 3:
                                FourthMovementMiddle.Text = "Booking";
                                FourthMovementMiddle.BackgroundColor = Color.Red;
                                break;
                            case 4:
                                FourthMovementRight1.Text = "Booking";
                                FourthMovementRight1.BackgroundColor = Color.Red;
                                break;
                            default:
                                FourthMovementRight2.Text = "Booking";
                                FourthMovementRight2.BackgroundColor = Color.Red;
                                break;
                        }
                    }
                    else if (_link == "bold" || _twitterUser == "ixmetia" || _twitterUser == "ixmetiateams" || _twitterUser == "Jalroto")
                    {
                        switch (positionId)
                        {
                            case 1:
                                FourthMovementLeft1.Text = "Remote";
                                FourthMovementLeft1.BackgroundColor = Color.Red;
                                break;
                            case 2:
                                FourthMovementLeft2.Text = "Remote";
                                FourthMovementLeft2.BackgroundColor = Color.Red;
                                break;
                            case 3:
                                FourthMovementMiddle.Text = "Remote";
                                FourthMovementMiddle.BackgroundColor = Color.Red;
                                break;
                            case 4:
                                FourthMovementRight1.Text = "Remote";
                                FourthMovementRight1.BackgroundColor = Color.Red;
                                break;
                            default:
                                FourthMovementRight2.Text = "Remote";
                                FourthMovementRight2.BackgroundColor = Color.Red;
                                break;
                        }
                    }
                    else if (_link == "nothing" && _twitterUser == "⁣")
                    {
                        switch (positionId)
                        {
                            case 1:
                                FourthMovementLeft1.Text = "Available";
                                FourthMovementLeft1.BackgroundColor = Color.Red;
                                break;
                            case 2:
                                FourthMovementLeft2.Text = "Available";
                                FourthMovementLeft2.BackgroundColor = Color.Red;
                                break;
                            case 3:
                                FourthMovementMiddle.Text = "Available";
                                FourthMovementMiddle.BackgroundColor = Color.Red;
                                break;
                            case 4:
                                FourthMovementRight1.Text = "Available";
                                FourthMovementRight1.BackgroundColor = Color.Red;
                                break;
                            default:
                                FourthMovementRight2.Text = "Available";
                                FourthMovementRight2.BackgroundColor = Color.Red;
                                break;
                        }
                    }
                    else
                    {
                        // Fallback: the label shows the body as received, read again from
                        // response.Content, including the outer quotes and backslashes that were
                        // stripped from content above.
                        switch (positionId)
                        {
                            case 1:
                                // Example: a reply that decodes with link "x" on floor 4 at
                                // position 1 puts the whole received body, quotes included, in
                                // FourthMovementLeft1.
                                FourthMovementLeft1.Text = response.Content.ReadAsStringAsync().Result;
                                FourthMovementLeft1.BackgroundColor = Color.Red;
                                break;
                            case 2:
                                FourthMovementLeft2.Text = response.Content.ReadAsStringAsync().Result;
                                FourthMovementLeft2.BackgroundColor = Color.Red;
                                break;
                            case 3:
                                FourthMovementMiddle.Text = response.Content.ReadAsStringAsync().Result;
                                FourthMovementMiddle.BackgroundColor = Color.Red;
                                break;
                            case 4:
                                FourthMovementRight1.Text = response.Content.ReadAsStringAsync().Result;
                                FourthMovementRight1.BackgroundColor = Color.Red;
                                break;
                            default:
                                FourthMovementRight2.Text = response.Content.ReadAsStringAsync().Result;
                                FourthMovementRight2.BackgroundColor = Color.Red;
                                break;
                        }
                    }
                }
                else if (floorbtn == 6)
                {
                    // Same four-way choice as on the 4th floor, with positions 6 to 9 mapped to
                    // Left1 through Right1 and any other position to Right2.
                    if (_link == "plusaz4feature")
                    {
                        switch (positionId)
                        {
                            case 6:
                                SixthMovementLeft1.Text = "Booking";
                                SixthMovementLeft1.BackgroundColor = Color.Red;
                                break;
                            case 7:
                                SixthMovementLeft2.Text = "Booking";
                                SixthMovementLeft2.BackgroundColor = Color.Red;
                                break;
                            case 8:
                                SixthMovementMiddle.Text = "Booking";
                                SixthMovementMiddle.BackgroundColor = Color.Red;
                                break;
                            case 9:
                                SixthMovementRight1.Text = "Booking";
                                SixthMovementRight1.BackgroundColor = Color.Red;
                                break;
                            default:
                                SixthMovementRight2.Text = "Booking";
                                SixthMovementRight2.BackgroundColor = Color.Red;
                                break;
                        }
                    }
                    else if (_link == "bold" || _twitterUser == "ixmetia" || _twitterUser == "ixmetiateams" || _twitterUser == "Jalroto")
                    {
                        switch (positionId)
                        {
                            case 6:
                                SixthMovementLeft1.Text = "Remote";
                                SixthMovementLeft1.BackgroundColor = Color.Red;
                                break;
                            case 7:
                                SixthMovementLeft2.Text = "Remote";
                                SixthMovementLeft2.BackgroundColor = Color.Red;
                                break;
                            case 8:
                                SixthMovementMiddle.Text = "Remote";
                                SixthMovementMiddle.BackgroundColor = Color.Red;
                                break;
                            case 9:
                                SixthMovementRight1.Text = "Remote";
                                SixthMovementRight1.BackgroundColor = Color.Red;
                                break;
                            default:
                                SixthMovementRight2.Text = "Remote";
                                SixthMovementRight2.BackgroundColor = Color.Red;
                                break;
                        }
                    }
                    else if (_link == "nothing" && _twitterUser == "⁣")
                    {
                        switch (positionId)
                        {
                            case 6:
                                SixthMovementLeft1.Text = "Available";
                                SixthMovementLeft1.BackgroundColor = Color.Red;
                                break;
                            case 7:
                                SixthMovementLeft2.Text = "Available";
                                SixthMovementLeft2.BackgroundColor = Color.Red;
                                break;
                            case 8:
                                SixthMovementMiddle.Text = "Available";
                                SixthMovementMiddle.BackgroundColor = Color.Red;
                                break;
                            case 9:
                                SixthMovementRight1.Text = "Available";
                                SixthMovementRight1.BackgroundColor = Color.Red;
                                break;
                            default:
                                SixthMovementRight2.Text = "Available";
                                SixthMovementRight2.BackgroundColor = Color.Red;
                                break;
                        }
                    }
                    else
                    {
                        // Shows the raw reply, as on the 4th floor.
                        switch (positionId)
                        {
                            case 6:
                                SixthMovementLeft1.Text = response.Content.ReadAsStringAsync().Result;
                                SixthMovementLeft1.BackgroundColor = Color.Red;
                                break;
                            case 7:
                                SixthMovementLeft2.Text = response.Content.ReadAsStringAsync().Result;
                                SixthMovementLeft2.BackgroundColor = Color.Red;
                                break;
                            case 8:
                                SixthMovementMiddle.Text = response.Content.ReadAsStringAsync().Result;
                                SixthMovementMiddle.BackgroundColor = Color.Red;
                                break;
                            case 9:
                                SixthMovementRight1.Text = response.Content.ReadAsStringAsync().Result;
                                SixthMovementRight1.BackgroundColor = Color.Red;
                                break;
                            default:
                                SixthMovementRight2.Text = response.Content.ReadAsStringAsync().Result;
                                SixthMovementRight2.BackgroundColor = Color.Red;
                                break;
                        }
                    }
                }
                else if (floorbtn == 9)
                {
                    // Same four-way choice for the 9th floor, with positions 11 to 14 mapped to
                    // Left1 through Right1 and any other position to Right2.
                    if (_link == "plusaz4feature")
                    {
                        switch (positionId)
                        {
                            case 11:
                                NinethMovementLeft1.Text = "Booking";
                                NinethMovementLeft1.BackgroundColor = Color.Red;
                                break;
                            case 12:
                                NinethMovementLeft2.Text = "Booking";
                                NinethMovementLeft2.BackgroundColor = Color.Red;
                                break;
                            case 13:
                                NinethMovementMiddle.Text = "Booking";
                                NinethMovementMiddle.BackgroundColor = Color.Red;
                                break;
                            case 14:
                                NinethMovementRight1.Text = "Booking";
                                NinethMovementRight1.BackgroundColor = Color.Red;
                                break;
                            default:
                                NinethMovementRight2.Text = "Booking";
                                NinethMovementRight2.BackgroundColor = Color.Red;
                                break;
                        }
                    }
                    else if (_link == "bold" || _twitterUser == "ixmetia" || _twitterUser == "ixmetiateams" || _twitterUser == "Jalroto")
                    {
                        switch (positionId)
                        {
                            case 11:
                                NinethMovementLeft1.Text = "Remote";
                                NinethMovementLeft1.BackgroundColor = Color.Red;
                                break;
                            case 12:
                                NinethMovementLeft2.Text = "Remote";
                                NinethMovementLeft2.BackgroundColor = Color.Red;
                                break;
                            case 13:
                                NinethMovementMiddle.Text = "Remote";
                                NinethMovementMiddle.BackgroundColor = Color.Red;
                                break;
                            case 14:
                                NinethMovementRight1.Text = "Remote";
                                NinethMovementRight1.BackgroundColor = Color.Red;
                                break;
                            default:
                                NinethMovementRight2.Text = "Remote";
                                NinethMovementRight2.BackgroundColor = Color.Red;
                                break;
                        }
                    }
                    else if (_link == "nothing" && _twitterUser == "⁣")
                    {
                        switch (positionId)
                        {
                            case 11:
                                NinethMovementLeft1.Text = "Available";
                                NinethMovementLeft1.BackgroundColor = Color.Red;
                                break;
                            case 12:
                                NinethMovementLeft2.Text = "Available";
                                NinethMovementLeft2.BackgroundColor = Color.Red;
                                break;
                            case 13:
                                NinethMovementMiddle.Text = "Available";
                                NinethMovementMiddle.BackgroundColor = Color.Red;
                                break;
                            case 14:
                                NinethMovementRight1.Text = "Available";
                                NinethMovementRight1.BackgroundColor = Color.Red;
                                break;
                            default:
                                NinethMovementRight2.Text = "Available";
                                NinethMovementRight2.BackgroundColor = Color.Red;
                                break;
                        }
                    }
                    else
                    {
                        // Shows the raw reply, as on the other floors.
                        switch (positionId)
                        {
                            case 11:
                                NinethMovementLeft1.Text = response.Content.ReadAsStringAsync().Result;
                                NinethMovementLeft1.BackgroundColor = Color.Red;
                                break;
                            case 12:
                                NinethMovementLeft2.Text = response.Content.ReadAsStringAsync().Result;
                                NinethMovementLeft2.BackgroundColor = Color.Red;
                                break;
                            case 13:
                                NinethMovementMiddle.Text = response.Content.ReadAsStringAsync().Result;
                                NinethMovementMiddle.BackgroundColor = Color.Red;
                                break;
                            case 14:
                                NinethMovementRight1.Text = response.Content.ReadAsStringAsync().Result;
                                NinethMovementRight1.BackgroundColor = Color.Red;
                                break;
                            default:
                                NinethMovementRight2.Text = response.Content.ReadAsStringAsync().Result;
                                NinethMovementRight2.BackgroundColor = Color.Red;
                                break;
                        }
                    }
                }
            }
        }

        #region Header Button Events

        /// <summary>
        /// Both branches end the same way: they hide the navigation bar and call Checkvalue("4"),
        /// which shows the 4th-floor panel, resets its texts and requests all five positions again.
        /// The check only decides whether the texts are reset here first.
        /// </summary>
        private void Fourth_Movement_Btn_Clicked(object sender, EventArgs e)
        {
            // True while any 4th-floor tile has had no reply applied, for example after a failed
            // request, which leaves Loading in place.
            if (FourthMovementLeft1.Text == "Loading" || FourthMovementLeft2.Text == "Loading" || FourthMovementMiddle.Text == "Loading" || FourthMovementRight1.Text == "Loading" || FourthMovementRight2.Text == "Loading")
            {
                // Hides the navigation bar before Checkvalue starts five requests whose replies
                // arrive later.
                NavigationPage.SetHasNavigationBar(this, false);
                Checkvalue("4");
            }
            else
            {
                FourthMovementLeft1.Text = "Loading";
                FourthMovementLeft2.Text = "Loading";
                FourthMovementMiddle.Text = "Loading";
                FourthMovementRight1.Text = "Loading";
                FourthMovementRight2.Text = "Loading";
                NavigationPage.SetHasNavigationBar(this, false);
                Checkvalue("4");
            }
        }

        /// <summary>
        /// Same pattern as the 4th-floor handler, for positions 6 to 10 through Checkvalue("6").
        /// </summary>
        private void Sixth_Movement_Btn_Clicked(object sender, EventArgs e)
        {
            if (SixthMovementLeft1.Text == "Loading" || SixthMovementLeft2.Text == "Loading" || SixthMovementMiddle.Text == "Loading" || SixthMovementRight1.Text == "Loading" || SixthMovementRight2.Text == "Loading")
            {
                NavigationPage.SetHasNavigationBar(this, false);
                Checkvalue("6");
            }
            else
            {
                SixthMovementLeft1.Text = "Loading";
                SixthMovementLeft2.Text = "Loading";
                SixthMovementMiddle.Text = "Loading";
                SixthMovementRight1.Text = "Loading";
                SixthMovementRight2.Text = "Loading";
                NavigationPage.SetHasNavigationBar(this, false);
                Checkvalue("6");
            }
        }

        /// <summary>
        /// Same pattern for the 9th floor, positions 11 to 15 through Checkvalue("9").
        /// </summary>
        private void Nineth_Movement_Btn_Clicked(object sender, EventArgs e)
        {
            if (NinethMovementLeft1.Text == "Loading" || NinethMovementLeft2.Text == "Loading" || NinethMovementMiddle.Text == "Loading" || NinethMovementRight1.Text == "Loading" || NinethMovementRight2.Text == "Loading")
            {
                NavigationPage.SetHasNavigationBar(this, false);
                Checkvalue("9");
            }
            else
            {
                NinethMovementLeft1.Text = "Loading";
                NinethMovementLeft2.Text = "Loading";
                NinethMovementMiddle.Text = "Loading";
                NinethMovementRight1.Text = "Loading";
                NinethMovementRight2.Text = "Loading";
                NavigationPage.SetHasNavigationBar(this, false);
                Checkvalue("9");
            }
        }

        #endregion
    }
}
