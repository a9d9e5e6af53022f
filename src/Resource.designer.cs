#pragma warning disable 1591

namespace Private_Secretary {

	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public partial class Resource {

		public partial class Attribute {

			static Attribute() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Attribute() {
			}
		}

		public class Boolean {

			public const int abc_action_bar_embed_tabs = 2130968576;

			public const int abc_config_actionMenuItemAllCaps = 2130968577;

			public const int mtrl_btn_textappearance_all_caps = 2130968578;

			static Boolean() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Boolean() {
			}
		}

		// Фрагмент класса для элементов с типом ресурсов 'color'
		public partial class Color
		{
			static Color()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Color()
			{
			}
		}

		public partial class Drawable {

			public const int alln = 2130837504;

			public const int arbah = 2130837505;

			public const int arkhsar = 2130837506;

			public const int arsafr = 2130837507;

			public const int calendar = 2130837508;

			public const int cucumber = 2130837509;

			public const int delete = 2130837510;

			public const int error = 2130837511;

			public const int ghlhn = 2130837512;

			public const int green = 2130837513;

			public const int grey = 2130837514;

			public const int hgfhl = 2130837515;

			public const int hourglass = 2130837516;

			public const int ic_action_alert = 2130837517;

			public const int icon = 2130837518;

			public const int im44d = 2130837519;

			public const int im53 = 2130837520;

			public const int im54 = 2130837521;

			public const int jkggfg = 2130837522;

			public const int key = 2130837523;

			public const int logohg = 2130837524;

			public const int malff1 = 2130837525;

			public const int max = 2130837526;

			public const int ni = 2130837527;

			public const int opacity = 2130837528;

			public const int pa1 = 2130837529;

			public const int passwordicon = 2130837530;

			public const int pink_binoculars_hi = 2130837531;

			public const int pink_newspaper_hi = 2130837532;

			public const int red = 2130837533;

			public const int schedule = 2130837534;

			public const int time = 2130837535;

			public const int vi = 2130837536;

			static Drawable() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Drawable() {
			}
		}

		public partial class Id {

			public const int TextT = 2131034112;

			public const int adView = 2131034113;

			public const int adView1 = 2131034114;

			public const int adView2 = 2131034115;

			public const int adView3 = 2131034116;

			public const int adView4 = 2131034117;

			public const int adView5 = 2131034118;

			public const int adView6 = 2131034119;

			public const int adView7 = 2131034120;

			public const int adView8 = 2131034121;

			public const int add_img_hsab = 2131034122;

			public const int adfileshsabatview = 2131034123;

			public const int alraseedfl = 2131034124;

			public const int asmalafl = 2131034125;

			public const int backbutton = 2131034126;

			public const int bby2 = 2131034127;

			public const int bot5 = 2131034128;

			public const int btndel = 2131034129;

			public const int buttobn3 = 2131034130;

			public const int button1 = 2131034131;

			public const int buttonAdd = 2131034132;

			public const int buttonSOW = 2131034133;

			public const int dataview = 2131034134;

			public const int exporttotxt = 2131034135;

			public const int file1 = 2131034136;

			public const int file4 = 2131034137;

			public const int file5 = 2131034138;

			public const int file6 = 2131034139;

			public const int file6AR = 2131034140;

			public const int file6DE = 2131034141;

			public const int file6EN = 2131034142;

			public const int file6FR = 2131034143;

			public const int file6Hi = 2131034144;

			public const int file6Ur = 2131034145;

			public const int file7 = 2131034146;

			public const int file8 = 2131034147;

			public const int forwarddate = 2131034148;

			public const int goadd = 2131034149;

			public const int icon = 2131034150;

			public const int im87 = 2131034151;

			public const int image = 2131034152;

			public const int imageButton1 = 2131034153;

			public const int imageButton2 = 2131034154;

			public const int imageView1 = 2131034155;

			public const int imageexpend = 2131034156;

			public const int img_inst = 2131034157;

			public const int img_txtfile = 2131034158;

			public const int ky1 = 2131034159;

			public const int listV1 = 2131034160;

			public const int listView1 = 2131034161;

			public const int listv1 = 2131034162;

			public const int lsitViewc = 2131034163;

			public const int mby3 = 2131034164;

			public const int nextdate = 2131034165;

			public const int radioButton1 = 2131034166;

			public const int radioButton2 = 2131034167;

			public const int radioGroup1 = 2131034168;

			public const int refreshdata = 2131034169;

			public const int sad87 = 2131034170;

			public const int seargfile = 2131034171;

			public const int tV1 = 2131034172;

			public const int tby4 = 2131034173;

			public const int text1 = 2131034174;

			public const int text2 = 2131034175;

			public const int text3 = 2131034176;

			public const int textView1 = 2131034177;

			public const int textView2 = 2131034178;

			public const int textpass1 = 2131034179;

			public const int textpass2 = 2131034180;

			public const int textpass3 = 2131034181;

			public const int title = 2131034182;

			public const int title2 = 2131034183;

			public const int toast_text = 2131034184;

			public const int tv1r = 2131034185;

			public const int txt1 = 2131034186;

			public const int txt2 = 2131034187;

			public const int txt3 = 2131034188;

			public const int txt4dds = 2131034189;

			public const int txt5dds = 2131034190;

			public const int txt6dds = 2131034191;

			public const int txt7dds = 2131034192;

			public const int txttt3 = 2131034193;

			public const int txtv3 = 2131034194;

			public const int txtv4 = 2131034195;

			public const int txtv5 = 2131034196;

			public const int txtv6 = 2131034197;

			public const int txtv7 = 2131034198;

			public const int txtview1 = 2131034199;

			static Id() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Id() {
			}
		}

		public partial class Layout {

			public const int Nhzmahdad = 2130903040;

			public const int Settingsapp = 2130903041;

			public const int activity_filemktt = 2130903042;

			public const int activity_kshft = 2130903043;

			public const int activity_main = 2130903044;

			public const int addmony = 2130903045;

			public const int addtntheem = 2130903046;

			public const int allviewsabat = 2130903047;

			public const int fffutor = 2130903048;

			public const int inst = 2130903049;

			public const int itemhome = 2130903050;

			public const int kashfhsabfile = 2130903051;

			public const int listbukup = 2130903052;

			public const int listfilemktt = 2130903053;

			public const int listviewkshft = 2130903054;

			public const int olashfile = 2130903055;

			public const int regpass = 2130903056;

			public const int tnthem = 2130903057;

			public const int tnthmmsrofat = 2130903058;

			public const int toast = 2130903059;

			public const int viewimage = 2130903060;

			static Layout() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Layout() {
			}
		}

		public partial class Menu {

			public const int toolbar_main = 2131099648;

			static Menu() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Menu() {
			}
		}

		public partial class String {

			public const int Enterdatenumbers = 2131165184;

			public const int Enterfilename = 2131165185;

			public const int Practicesetup = 2131165186;

			public const int aalacda = 2131165187;

			public const int add = 2131165188;

			public const int addalnaheema = 2131165189;

			public const int addma3a5shaagel = 2131165190;

			public const int addma3mal = 2131165191;

			public const int ads73 = 2131165192;

			public const int alaghlab = 2131165193;

			public const int alaomadkl = 2131165194;

			public const int alawrad = 2131165195;

			public const int aldahahdky = 2131165196;

			public const int aldfor = 2131165197;

			public const int alertbaknoappas = 2131165198;

			public const int alertdeletebukup = 2131165199;

			public const int alertnonamebukup = 2131165200;

			public const int alertpassworederror = 2131165201;

			public const int alertpassworederrorz = 2131165202;

			public const int alktba = 2131165203;

			public const int allfileandparimeters = 2131165204;

			public const int alntr = 2131165205;

			public const int alsfla = 2131165206;

			public const int alshhr = 2131165207;

			public const int alslaaa = 2131165208;

			public const int alsnh = 2131165209;

			public const int altareekhkl = 2131165210;

			public const int alvsy = 2131165211;

			public const int alyom = 2131165212;

			public const int ansglx = 2131165213;

			public const int app_name1 = 2131165214;

			public const int appname = 2131165215;

			public const int aqtisadi = 2131165216;

			public const int asfyasty = 2131165217;

			public const int askdfelt = 2131165218;

			public const int bhth = 2131165219;

			public const int btn_cancel = 2131165220;

			public const int btn_ok = 2131165221;

			public const int btn_update = 2131165222;

			public const int btncancel = 2131165223;

			public const int btnok = 2131165224;

			public const int btnrestorebukup = 2131165225;

			public const int btntsgyl = 2131165226;

			public const int cancel = 2131165227;

			public const int chosendate = 2131165228;

			public const int chosenmonth = 2131165229;

			public const int chosenyear = 2131165230;

			public const int createfileinthis = 2131165231;

			public const int dccde = 2131165232;

			public const int dconfery = 2131165233;

			public const int defaultmsg = 2131165234;

			public const int delete = 2131165235;

			public const int delfilesure = 2131165236;

			public const int dll = 2131165237;

			public const int done = 2131165238;

			public const int edissta = 2131165239;

			public const int edit = 2131165240;

			public const int editt = 2131165241;

			public const int em4 = 2131165242;

			public const int enterdata = 2131165243;

			public const int errorexport = 2131165244;

			public const int export = 2131165245;

			public const int fajw = 2131165246;

			public const int felt = 2131165247;

			public const int file1 = 2131165248;

			public const int file4 = 2131165249;

			public const int file5 = 2131165250;

			public const int file6 = 2131165251;

			public const int file6AR = 2131165252;

			public const int file6DE = 2131165253;

			public const int file6EN = 2131165254;

			public const int file6FR = 2131165255;

			public const int file6Hi = 2131165256;

			public const int file6Ur = 2131165257;

			public const int file7 = 2131165258;

			public const int file8 = 2131165259;

			public const int filedeleteafteryourdetails = 2131165260;

			public const int filenamereport = 2131165261;

			public const int filepntwrtn = 2131165262;

			public const int foldername = 2131165263;

			public const int forwarddate = 2131165264;

			public const int hdaya = 2131165265;

			public const int helpsgl7 = 2131165266;

			public const int helpsgl8 = 2131165267;

			public const int helpsgl9 = 2131165268;

			public const int hftks = 2131165269;

			public const int hgfrfhd = 2131165270;

			public const int hgfrfssstorfg = 2131165271;

			public const int hgklfghsstorfgk = 2131165272;

			public const int hgklgh = 2131165273;

			public const int hgkshghfgksstorfg = 2131165274;

			public const int hgkshghk = 2131165275;

			public const int ifdelfile = 2131165276;

			public const int ikatbadef = 2131165277;

			public const int isarh = 2131165278;

			public const int kabso = 2131165279;

			public const int kstr = 2131165280;

			public const int lmtsfhltsfhh = 2131165281;

			public const int m5tsr = 2131165282;

			public const int malffhgah = 2131165283;

			public const int malffhgahsstor = 2131165284;

			public const int mharng = 2131165285;

			public const int mss = 2131165286;

			public const int mssppx = 2131165287;

			public const int mssssgg = 2131165288;

			public const int mssx = 2131165289;

			public const int negative = 2131165290;

			public const int nextdate = 2131165291;

			public const int nmmn = 2131165292;

			public const int no = 2131165293;

			public const int ok = 2131165294;

			public const int passwordhg = 2131165295;

			public const int positive = 2131165296;

			public const int require = 2131165297;

			public const int restorebukup = 2131165298;

			public const int restorebukupmsg = 2131165299;

			public const int rpass = 2131165300;

			public const int sdar = 2131165301;

			public const int search = 2131165302;

			public const int search1 = 2131165303;

			public const int selecttype = 2131165304;

			public const int sfry = 2131165305;

			public const int shrhza = 2131165306;

			public const int shtgdyd = 2131165307;

			public const int smnoutfar = 2131165308;

			public const int snhza = 2131165309;

			public const int sureofdeletfile = 2131165310;

			public const int tdkhalthjya = 2131165311;

			public const int todateall = 2131165312;

			public const int totaltd = 2131165313;

			public const int update = 2131165314;

			public const int upgrad = 2131165315;

			public const int upgradcacel = 2131165316;

			public const int upgradpro = 2131165317;

			public const int upgradprodfalse = 2131165318;

			public const int upgradproepp = 2131165319;

			public const int vdp = 2131165320;

			public const int vdpp = 2131165321;

			public const int yes = 2131165322;

			public const int ysnekh = 2131165323;

			public const int zarakh = 2131165324;

			static String() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private String() {
			}
		}
	}
}
#pragma warning restore 1591
